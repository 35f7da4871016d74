/*
 * Builds a straight wall of segment prefabs along this object's forward axis, wallSpacing apart
 * and scaled like this object, skipping the doorIndex slot and parenting each segment here with a
 * WallSegment component. Start first destroys children tagged Wall Segment, then generates.
 * BreakWall leaves breaking to the segment's own Kill.
 */
using UnityEngine;

namespace allazo
{
    public class DestructableWall : MonoBehaviour
    {
        [SerializeField]
        private bool wallGenerated = false;

        public int doorIndex = -1;
        [Range(1, 100)]
        public int wallLenght = 5;
        [Range(1, 100)]
        public float wallSpacing = 1;

        public GameObject fullWallSegmentPrefab;
        public GameObject[] brokenWallSegmentPrefabs;

        // Start is called before the first frame update
        void Start()
        {
            DestroyWall();
            GenerateWall();
        }

        public void GenerateWall()
        {
            for (int i = 0; i < wallLenght; i++)
            {
                // doorIndex -1 leaves no gap; length 5 with index 2 places segments at slots 0, 1,
                // 3 and 4.
                if (i == doorIndex) { continue; }

                Vector3 spawnPoint = transform.position + (transform.forward * i * wallSpacing);
                GameObject segment = Instantiate(fullWallSegmentPrefab, spawnPoint, transform.rotation);

                segment.transform.localScale = transform.localScale;

                WallSegment seg = segment.GetComponent<WallSegment>();

                if (seg == null)
                {
                    seg = segment.AddComponent<WallSegment>();
                }

                segment.transform.parent = transform;
            }

            wallGenerated = true;
        }
        public void DestroyWall()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);

                if (t.CompareTag("Wall Segment"))
                {
                    DestroyImmediate(t.gameObject);
                    // DestroyImmediate removes the child at once and shifts the rest down, so the
                    // index steps back to recheck this slot.
                    i--;
                }
            }
            wallGenerated = false;
        }

        public void BreakWall(WallSegment seg)
        {
            seg.Kill();
        }
    }
}
