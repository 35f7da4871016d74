using UnityEngine;

namespace allazo
{
    /// <summary>
    /// Takes 1 damage from anything tagged "Damage Colliders" entering the trigger.
    /// </summary>
    public class Obstacle_Script : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Damage Colliders")
            {
            // Requires a Health component on this object.
            gameObject.GetComponent<Health>().doDamage(1, 1);
            }
        }
    }
}
