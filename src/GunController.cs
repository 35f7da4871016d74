/*
 * Fires bullets while the left mouse button is held, the PlayerController's animator reports armed
 * and ammo remains, at least timeBetweenBullets apart. A shot spawns a bullet and a flare at
 * bulletSpawn, plays the gunshot and sends the bullet along bulletSpawn's forward axis;
 * separately, ammo refills in steps over time.
 */
using UnityEngine;

namespace allazo
{
    public class GunController : MonoBehaviour
    {
        public int ammo = 20;
        public int maxAmmo = 20;
        public float rechargeTime = 2;
        public int rechargeAmount = 2;

        public Transform bulletSpawn;
        public GameObject bulletPrefab;
        [Range(0, 5)] public float timeBetweenBullets = 0.5f;
        public float bulletSpeed = 5f;

        private PlayerController controller;

        private bool playerArmed;

        [SerializeField] private float shootTimer;
        private float rechargeTimer;

        //sounds
        [Header("Sounds")]
        public AudioSource SGunshot;
        public GameObject FlareExp;

        // Start is called before the first frame update
        void Start()
        {
            shootTimer = timeBetweenBullets; controller = GetComponent<PlayerController>();
            rechargeTimer = rechargeTime;
        }

        // Update is called once per frame
        void Update()
        {
            playerArmed = controller.anim.GetBool(StaticVariables.animArmed);

            // The shoot timer counts down only while positive; at or below zero it waits there
            // until a shot resets it, so the first shot after a pause fires at once.
            if (shootTimer <= 0)
            {
                if (Input.GetKey(KeyCode.Mouse0) && playerArmed && ammo > 0)
                {
                    // Reset the timer
                    shootTimer = timeBetweenBullets;
                    // Create the Bullet
                    GameObject bullet = GameObject.Instantiate(bulletPrefab, bulletSpawn.position, Quaternion.identity);
                    GameObject.Instantiate(FlareExp, bulletSpawn.position, Quaternion.identity);

                    //play Sound
                    SGunshot.Play();

                    // Apply velocity to the bullet
                    Rigidbody rigidBody = bullet.GetComponent<Rigidbody>();
                    rigidBody.velocity = bulletSpawn.forward * bulletSpeed;
                    ammo--;
                }
            }
            else { shootTimer -= Time.deltaTime; }

            if (rechargeTimer <= 0)
            {
                // Example: ammo 7, rechargeAmount 2, maxAmmo 20 gives 9 after rechargeTime
                // seconds, and 19 becomes 20. The timer pauses while ammo is full and resumes once
                // a shot lowers it.
                ammo = Mathf.Min(ammo + rechargeAmount, maxAmmo);
                rechargeTimer = rechargeTime;
            }
            else if (ammo < maxAmmo)
            {
                rechargeTimer -= Time.deltaTime;
            }
        }
    }
}
