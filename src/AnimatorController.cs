/*
 * Connects the animator to its gun and lose screen: Start passes the gun to the animator's
 * GunDespawner behaviour, two methods show and hide the gun, and Die shows the lose panel and
 * destroys this object and its parent.
 */
using UnityEngine;

namespace allazo
{
    public class AnimatorController : MonoBehaviour
    {
        public GameObject gun;

        public Animator anim;

        public GameObject LoosePanel;

        // Start is called before the first frame update
        void Start()
        {
            anim = GetComponent<Animator>();

            anim.GetBehaviour<GunDespawner>().gun = gun;
        }

        void Die()
        {
            LoosePanel.SetActive(true);
            Destroy(this.gameObject);
            Destroy(this.transform.parent.gameObject);
        }

        void SpawnGun()
        {
            gun.SetActive(true);
        }

        void DespawnGun()
        {
            gun.SetActive(false);
        }
    }
}
