using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Requires the 3D SphereCollider that the trigger callback comes through and a hit disables.
    /// </summary>
    [RequireComponent(typeof(SphereCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour
    {

        public int damage = 5;
        public float timeToLive = 5f;

        //Game Effects
        public GameObject ExplosionObj;

        //sounds
        [Header("SOUNDS")]
        public AudioSource SBullHit;


        void Start()
        {
            // Destroy the bullet after N seconds
            Object.Destroy(this.gameObject, timeToLive);
        }

        void OnTriggerEnter(Collider other)
        {
            // Any Health hit takes damage, not only walls and enemies.
            Health health = other.gameObject.GetComponentInChildren<Health>();
            if (health != null)
            {
                health.doDamage(damage, 1);
            }

            // On a wall or enemy hit the bullet is hidden and disabled but kept alive until
            // timeToLive so the hit sound can finish.
            if (other.tag == "Wall Segment" || other.tag == "Enemies")
            {
                GetComponent<MeshRenderer>().enabled = false;
                GetComponent<TrailRenderer>().enabled = false;
                GetComponent<SphereCollider>().enabled = false;

                SBullHit.Play();

                GameObject.Instantiate(ExplosionObj, transform.position, Quaternion.identity);
            }
        }
    }
}
