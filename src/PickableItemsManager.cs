/*
 * Holds the scrap, bullet and food counts that pickups raise and other scripts spend, and rewrites
 * the three labels each frame, e.g. " :3" for three food.
 */
using UnityEngine;
using TMPro;

namespace allazo
{
    public class PickableItemsManager : MonoBehaviour
    {
        public int scrapCount = 0;
        public int bulletsCount = 0;
        public int foodCount = 0;

        [Header("UI ELEMENTS")]
        public TextMeshProUGUI Foodtxt;
        public TextMeshProUGUI Scraptxt;
        public TextMeshProUGUI Bullettxt;

        void Update()
        {
            Foodtxt.text = " :" + foodCount;
            Scraptxt.text = " :" + scrapCount;
            Bullettxt.text = " :" + bulletsCount;
        }
    }
}
