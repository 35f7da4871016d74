/*
 * Exposes this object's PickableItemsManager through a static field, set in Awake, for other
 * scripts to reach.
 */
using UnityEngine;

namespace allazo
{
    public class GameManager : MonoBehaviour
    {
        public static PickableItemsManager pickableItems;

        void Awake()
        {
            pickableItems = GetComponent<PickableItemsManager>();
        }
    }
}
