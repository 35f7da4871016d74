/*
 * Turns the assigned damage-collider object on and off through two parameterless methods, so those
 * colliders exist only between the two calls.
 */
using UnityEngine;

namespace allazo
{
    public class GruntAnimatorController : MonoBehaviour
    {
        public GameObject damageColliders;

        void OpenDamageColliders()
        {
            damageColliders.SetActive(true);
        }

        void CloseDamageColliders()
        {
            damageColliders.SetActive(false);
        }
    }
}
