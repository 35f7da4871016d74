using UnityEngine;

namespace allazo
{
    public class Health : MonoBehaviour
    {
        public int currentHealth = 100;

        /// <summary>
        /// At 0 or below the Killable on this object is killed; an object with none is destroyed.
        /// </summary>
        public void doDamage(int damage, int multiplier)
        {
            currentHealth -= damage * multiplier;

            if (currentHealth <= 0)
            {
                Killable killable = GetComponent<Killable>();
                if (killable != null)
                {
                    killable.Kill();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
