/*
 * A collectible that adds to the shared counts in GameManager's PickableItemsManager when picked
 * up and then destroys itself; food items also vanish on their own 15 seconds after spawning.
 */
using UnityEngine;

namespace allazo
{
    public class PickableItem : MonoBehaviour
    {
        public PickableItemTypes type;

        private void Start()
        {
            if (type == PickableItemTypes.food)
            {

            print("-fruit");
            Destroy(gameObject, 15f);
            }
        }

        public void PickUpItem()
        {
            switch (type)
            {
                case PickableItemTypes.food:
                    GameManager.pickableItems.foodCount += 1;
                    break;
                // Scraps are worth 5 each, food and bullets 1; any other type adds nothing but is
                // still destroyed.
                case PickableItemTypes.scraps:
                    GameManager.pickableItems.scrapCount += 5;
                    break;
                case PickableItemTypes.bullets:
                    GameManager.pickableItems.bulletsCount += 1;
                    break;
            }



            Destroy(gameObject);
        }
    }
}
