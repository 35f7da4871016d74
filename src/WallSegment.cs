/*
 * Lets a wall segment be knocked down and rebuilt: Kill hides it and turns off its collider and
 * NavMeshObstacle so agents can path through, and while the object tagged Mom stands in its
 * trigger, a right click rebuilds it for WallReCost scraps.
 */
using UnityEngine;
using UnityEngine.AI;

namespace allazo
{
    public class WallSegment : MonoBehaviour, Killable
    {
        public GameObject brokenWall;
        public GameObject CurrbrokenWall;

        public int WallReCost;

        public void Kill()
        {
            // Only a visible segment spawns the broken-wall object, removed after 10 seconds, so
            // killing an already broken segment adds none.
            if (gameObject.GetComponent<MeshRenderer>().enabled)
            {
                CurrbrokenWall = Instantiate(brokenWall, transform.position, transform.rotation);
                Destroy(CurrbrokenWall, 10f);
            }

            gameObject.GetComponent<MeshRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<NavMeshObstacle>().enabled = false;
        }

        public void OnTriggerStay(Collider other)
        {
            if (other.gameObject.tag == "Mom")
            {
                if (gameObject.GetComponent<MeshRenderer>().enabled == false)
                {
                print("Rebuild available");
                if (other.GetComponent<Player>().rightClickThisStep)
                    {
                    print("Clicky");

                    // Example: with 12 scraps and a cost of 5 the wall returns and 7 remain; with
                    // 4 nothing happens.
                    if (GameManager.pickableItems.scrapCount >= WallReCost)
                    {
                        gameObject.GetComponent<MeshRenderer>().enabled = true;
                        gameObject.GetComponent<BoxCollider>().enabled = true;
                        gameObject.GetComponent<NavMeshObstacle>().enabled = true;

                        GameManager.pickableItems.scrapCount -= WallReCost;
                    }
                    }
                }
            }
        }
    }
}
