/*
 * Kills anything with a Killable in its parents that enters this trigger, first turning the
 * entered object to face back along this collider's forward direction.
 */
using UnityEngine;

namespace allazo
{
    public class DamageCollider : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            Killable killable = other.GetComponentInParent<Killable>();
            if (killable != null)
            {
                other.gameObject.transform.rotation = Quaternion.LookRotation(transform.forward * -1);
                killable.Kill();
            }
        }
    }
}
