/*
 * Keeps this object on the ground: each frame a short ray is cast down from toGround above its
 * pivot, skipping layer 9, and on a hit the object moves to the hit point while onGround records
 * the result.
 */
using UnityEngine;

namespace allazo
{
    public class Baby : MonoBehaviour
    {
        public float toGround = 0.5f;
        public bool onGround;

        [HideInInspector]public LayerMask ignoreLayers;

        // Start is called before the first frame update
        void Start()
        {
            gameObject.layer = 8;
            ignoreLayers = ~(1 << 9);

        }

        // Update is called once per frame
        void Update()
        {
            onGround = OnGround();
        }

        public bool OnGround()
        {
            bool r = false;
            Vector3 origin = transform.position + (Vector3.up * toGround);
            Vector3 dir = -Vector3.up;
            // With toGround 0.5 the ray runs from 0.5 above the pivot to 0.3 below it.
            float dis = toGround + 0.3f;
            Debug.DrawRay(origin, dir, Color.red);
            RaycastHit hit;
            if (Physics.Raycast(origin, dir, out hit, dis, ignoreLayers))
            {
                r = true;
                Vector3 targetPos = hit.point;
                transform.position = targetPos;
            }

            return r;
        }
    }
}
