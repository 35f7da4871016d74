/*
 * Builds the whole scene in code, then drives it from typed lines. Build clears the Engine first,
 * so each call starts at time 0 with only the objects made here. Objects passed through
 * Engine.Prefab leave the scene and serve only as templates. Play turns one line into held keys, a
 * mouse position and a frame count, then runs that many Engine frames. Status reads the fields
 * Build filled and prints them as one line.
 */
using System;
using System.Globalization;
using System.Linq;
using allazo;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The game's scene and prefabs, built in code as the engine would load them, played from typed lines.
    /// </summary>
    public class Yard
    {
        /// <summary>
        /// Build fills these so that Play and Status can reach the scene's objects; nothing else in
        /// this class sets them.
        /// </summary>
        public GameObject Mom, Gun, LosePanel, Food, Scraps, Bullets;
        public Kid_Script Baby;
        public DestructableWall Wall;
        public PickableItemsManager Items;
        public WaveSpawner Spawner;
        public Obstacle_Script Obstacle;
        public CameraManager Camera;

        public static Yard Build()
        {
            // Engine.Clear destroys whatever an earlier Build left, sets Time.time to 0 and sets
            // SceneManager.lastLoaded back to -1.
            Engine.Clear();
            // The mouse stays here until a line carries an @X,Y word, because Play never resets
            // it.
            Input.mousePosition = new Vector3(400, 450, 0);
            var y = new Yard();

            // The camera and CameraManager share one offset. The camera sits 10 up and 7 back and
            // looks along (0, -10, 7), which LookRotation turns into about 55 degrees of downward
            // pitch and no yaw.
            Vector3 offset = new Vector3(0, 10, -7);
            GameObject cam = Make("Main Camera", offset, null, "MainCamera");
            cam.transform.rotation = Quaternion.LookRotation(-offset);
            cam.AddComponent<Camera>();
            y.Camera = cam.AddComponent<CameraManager>();
            y.Camera.offset = offset;

            GameObject manager = Make("Game Manager", Vector3.zero);
            y.Items = manager.AddComponent<PickableItemsManager>();
            y.Items.Foodtxt = Make("Food Text", Vector3.zero).AddComponent<TextMeshProUGUI>();
            y.Items.Scraptxt = Make("Scrap Text", Vector3.zero).AddComponent<TextMeshProUGUI>();
            y.Items.Bullettxt = Make("Bullet Text", Vector3.zero).AddComponent<TextMeshProUGUI>();
            manager.AddComponent<GameManager>();

            // The ground is a solid 40 by 40 box, one unit thick and centred half a unit below the
            // origin, so its top is at y 0.
            Box(Make("Ground", new Vector3(0, -0.5f, 0)), new Vector3(40, 1, 40), false);
            // Mom's PlayerController, her AnimatorController and the baby all share this one
            // hidden panel.
            y.LosePanel = Make("Lose Panel", Vector3.zero);
            y.LosePanel.SetActive(false);

            y.Mom = Make("Mom", Vector3.zero, null, "Mom");
            y.Mom.AddComponent<Rigidbody>();
            Box(y.Mom, new Vector3(1, 2, 1), false);
            PlayerController controller = y.Mom.AddComponent<PlayerController>();
            controller.runSpeed = 8;
            controller.armedWalkSpeed = 3;
            controller.LoosePanel = y.LosePanel;
            y.Mom.AddComponent<Player>();
            y.Mom.AddComponent<Health>();
            GunController gun = y.Mom.AddComponent<GunController>();
            // Make sets world positions, and Mom is still at the origin with no rotation. So (0,
            // 0.5, 1) is also the spawn point's offset from Mom, and the same holds for BBPos,
            // Model and Gun.
            gun.bulletSpawn = Make("Bullet Spawn", new Vector3(0, 0.5f, 1), y.Mom.transform).transform;
            gun.bulletPrefab = BulletPrefab();
            gun.bulletSpeed = 10;
            gun.FlareExp = Engine.Prefab(new GameObject("Flare"));
            gun.SGunshot = y.Mom.AddComponent<AudioSource>();
            GameObject bbPos = Make("BBPos", new Vector3(0, 0.3f, 0.8f), y.Mom.transform);
            GameObject model = Make("Model", Vector3.zero, y.Mom.transform);
            // The gun starts hidden. The Arm and Disarm clips send SpawnGun and DespawnGun to the
            // scripts on Model, where AnimatorController holds this object.
            y.Gun = Make("Gun", new Vector3(0.3f, 1, 0.3f), model.transform);
            y.Gun.SetActive(false);
            Animator anim = model.AddComponent<Animator>();
            // Locomotion is added first, so it is the animator's starting state.
            anim.AddState("Locomotion", 1, true);
            // An event fires on the animator step whose time window reaches it. At 0.02 s a step,
            // the 0.2 s SpawnGun event goes out on the tenth step after Arm starts.
            anim.AddState("Arm", 0.4f, false).Event(0.2f, "SpawnGun");
            anim.AddState("Disarm", 0.4f, false).Event(0.2f, "DespawnGun");
            // Entering Take Baby calls this behaviour's OnStateEnter, which deactivates the object
            // in its gun field.
            anim.AddState("Take Baby", 0.4f, false).Behaviour(new GunDespawner());
            anim.AddState(StaticVariables.flyDeath, 1, false).Event(1, "Die");
            // SetBool plays a target only when the value changes, so setting armed to true twice
            // plays Arm once.
            anim.AddTransition(StaticVariables.animArmed, true, "Arm");
            anim.AddTransition(StaticVariables.animArmed, false, "Disarm");
            anim.AddTransition("holdBaby", true, "Take Baby");
            anim.AddTransition("holdBaby", false, "Locomotion");
            anim.SetBool(StaticVariables.canMove, true);
            AnimatorController animController = model.AddComponent<AnimatorController>();
            animController.gun = y.Gun;
            animController.LoosePanel = y.LosePanel;

            // The segment is a template for DestructableWall. Because it is outside the scene, its
            // scripts get no Awake, Start or Update. Status counts a wall child as standing while
            // its MeshRenderer is enabled.
            GameObject segment = Engine.Prefab(new GameObject("Wall Segment"));
            segment.tag = "Wall Segment";
            segment.AddComponent<MeshRenderer>();
            Box(segment, new Vector3(1, 2, 0.5f), false);
            Sphere(segment, 0.6f);
            segment.AddComponent<NavMeshObstacle>();
            // Health.doDamage subtracts damage times multiplier. From 10, a hit of 5 with
            // multiplier 2 brings it to 0 and kills it.
            segment.AddComponent<Health>().currentHealth = 10;
            WallSegment wallSegment = segment.AddComponent<WallSegment>();
            wallSegment.brokenWall = Engine.Prefab(new GameObject("Debris"));
            wallSegment.WallReCost = 5;
            GameObject wall = Make("Wall", new Vector3(-5, 0, 6));
            wall.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            y.Wall = wall.AddComponent<DestructableWall>();
            y.Wall.fullWallSegmentPrefab = segment;
            y.Wall.doorIndex = 2;

            // Each pickup is named after its enum value and sits 3 units from Mom: food ahead,
            // scraps at x -3, bullets at x 3.
            y.Food = Pickup(PickableItemTypes.food, new Vector3(0, 0, 3));
            y.Scraps = Pickup(PickableItemTypes.scraps, new Vector3(-3, 0, 0));
            y.Bullets = Pickup(PickableItemTypes.bullets, new Vector3(3, 0, 0));

            GameObject baby = Make("Baby", new Vector3(3, 0, -3));
            Sphere(baby, 0.6f);
            NavMeshAgent agent = baby.AddComponent<NavMeshAgent>();
            agent.speed = 1;
            Animator babyAnim = baby.AddComponent<Animator>();
            babyAnim.AddState(StaticVariables.babyIdle, 1, true);
            babyAnim.AddState(StaticVariables.babyCrawling, 1, true);
            babyAnim.AddState(StaticVariables.babyFrantic, 1, true);
            y.Baby = baby.AddComponent<Kid_Script>();
            baby.AddComponent<Baby>();
            y.Baby.agent = agent;
            y.Baby.BBPos = bbPos;
            y.Baby.LoosePanel = y.LosePanel;
            y.Baby.HungerDropInterval = 1;
            y.Baby.MaxHungerCnt = 100;
            y.Baby.St_WaitTime = 1;
            y.Baby.En_WaitTime = 3;
            y.Baby.DistSwitch = 1;
            y.Baby.DangTimerInterval = 5;
            y.Baby.CribTimerInterval = 5;
            y.Baby.HungerBar = Make("Hunger Bar", Vector3.zero).AddComponent<Image>();
            y.Baby.BFaces = new[] { Make("Content Face", Vector3.zero), Make("Unrest Face", Vector3.zero), Make("Starving Face", Vector3.zero) };
            y.Baby.DangerImg = Make("Danger", Vector3.zero);
            y.Baby.ContentPts = Points(4, -4);
            y.Baby.UnrestPts = Points(-6, 4);
            y.Baby.StarvePts = Points(-6, -4);

            GameObject obstacle = Make("Obstacle", new Vector3(5, 0, 6));
            // Unlike Mom's box and the ground's box, the obstacle's box is a trigger.
            Box(obstacle, new Vector3(1, 2, 1), true);
            obstacle.AddComponent<Health>().currentHealth = 3;
            y.Obstacle = obstacle.AddComponent<Obstacle_Script>();

            GameObject grunt = GruntPrefab();
            y.Spawner = Make("Wave Spawner", Vector3.zero).AddComponent<WaveSpawner>();
            // The grunts stand at z 7.5 and are turned 180 degrees about y. The first wave has
            // two, at x -4 and x 5; the second has one, at x -3.
            y.Spawner.waveSystem = new WaveSystem
            {
                waves = new[]
                {
                    new Wave { secondsUntilNextWave = 5, enemies = new[] { Grunt(grunt, -4), Grunt(grunt, 5) } },
                    new Wave { secondsUntilNextWave = 10, enemies = new[] { Grunt(grunt, -3) } },
                }
            };
            return y;
        }

        static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
        {
            var g = new GameObject(name) { tag = tag };
            if (parent != null)
            {
                g.transform.parent = parent;
            }
            g.transform.position = position;
            return g;
        }

        static void Box(GameObject g, Vector3 size, bool trigger)
        {
            BoxCollider box = g.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
        }

        /// <summary>
        /// Spheres are always triggers.
        /// </summary>
        static void Sphere(GameObject g, float radius)
        {
            SphereCollider sphere = g.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = true;
        }

        /// <summary>
        /// Returns four points on a 2 by 2 square with (x, z) as one corner. For example, Points(4,
        /// -4) gives (4, -4), (6, -4), (4, -6) and (6, -6).
        /// </summary>
        static GameObject[] Points(float x, float z) => new[] { new Vector3(x, 0, z), new Vector3(x + 2, 0, z), new Vector3(x, 0, z - 2), new Vector3(x + 2, 0, z - 2) }.Select(p => Make("Point", p)).ToArray();

        static GameObject Pickup(PickableItemTypes type, Vector3 position)
        {
            GameObject g = Make(type.ToString(), position);
            g.layer = 9;
            Sphere(g, 0.5f);
            g.AddComponent<PickableItem>().type = type;
            return g;
        }

        static GameObject BulletPrefab()
        {
            GameObject bullet = Engine.Prefab(new GameObject("Bullet"));
            bullet.layer = 9;
            bullet.AddComponent<Rigidbody>();
            Sphere(bullet, 0.1f);
            bullet.AddComponent<MeshRenderer>();
            bullet.AddComponent<TrailRenderer>();
            Bullet b = bullet.AddComponent<Bullet>();
            b.SBullHit = bullet.AddComponent<AudioSource>();
            b.ExplosionObj = Engine.Prefab(new GameObject("Explosion"));
            return bullet;
        }

        static GameObject GruntPrefab()
        {
            GameObject grunt = Engine.Prefab(new GameObject("Grunt"));
            // Status counts active scene objects with this tag as enemies; the prefab itself is
            // outside the scene, so it is not counted.
            grunt.tag = "Enemies";
            Box(grunt, new Vector3(1, 2, 1), false);
            grunt.AddComponent<Grunt>();
            grunt.AddComponent<Health>().currentHealth = 10;
            // The hit box sits 1 unit ahead of the grunt and starts inactive. Attack's events go
            // to the scripts on the grunt, where GruntAnimatorController holds it.
            GameObject hit = Make("Damage Colliders", new Vector3(0, 0, 1), grunt.transform, "Damage Colliders");
            Box(hit, new Vector3(0.6f, 1, 1), true);
            hit.AddComponent<DamageCollider>();
            hit.SetActive(false);
            // Attack loops every 1.5 s, sending OpenDamageColliders at 0.5 s and
            // CloseDamageColliders at 0.8 s. At 0.02 s a step, these are steps 25 and 40 of every
            // 75.
            grunt.AddComponent<Animator>().AddState("Attack", 1.5f, true).Event(0.5f, "OpenDamageColliders").Event(0.8f, "CloseDamageColliders");
            grunt.AddComponent<GruntAnimatorController>().damageColliders = hit;
            return grunt;
        }

        /// <summary>A grunt outside the wall at x, facing into the yard.</summary>
        static Enemy Grunt(GameObject prefab, float x) => new Enemy { enemyPrefab = prefab, position = new Vector3(x, 0, 7.5f), rotation = new Vector3(0, 180, 0) };

        /// <summary>
        /// One typed line: the KeyCode names held (pressed on its first frame), @X,Y for the mouse in
        /// pixels and xN for the frames to run; "menu" presses the lose panel's button.
        /// </summary>
        public void Play(string line)
        {
            // The menu check comes first, so a menu line runs no frames and leaves the keys and
            // the mouse as they were.
            if (line.Trim() == "menu")
            {
                Spawner.ReturnMenuFn();
                return;
            }
            int frames = 1;
            // Keys from the previous line are released first, so a key is held only during the
            // line that names it. Input clears its pressed set after each frame, so with x20
            // GetKeyDown is true only on the first of the 20 frames.
            Input.Release();
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // The word is split on commas after its first character: "@120.5,300" gives 120.5
                // and 300, and "x20" gives 20.
                string[] xy = word.Substring(1).Split(',');
                if (word[0] == '@' && xy.Length == 2)
                {
                    // The invariant culture keeps the dot as the decimal sign. float.Parse throws
                    // on a non-number, such as in @a,b.
                    Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                }
                else if (word[0] == 'x' && int.TryParse(xy[0], out int n))
                {
                    frames = n;
                }
                else if (Enum.TryParse(word, true, out KeyCode key))
                {
                    // Key names match case-insensitively, so "leftshift" works. Enum.TryParse also
                    // accepts numbers, so "4" presses W.
                    Input.Press(key);
                }
                else
                {
                    Debug.Log("Not a key, mouse position or frame count: " + word);
                }
            }
            Engine.Run(frames);
        }

        public string Status()
        {
            string mom = "gone", baby = "gone";
            if (Mom != null)
            {
                GunController gun = Mom.GetComponent<GunController>();
                // Facing is Mom's yaw in whole degrees, from 0 up to 360, because eulerAngles
                // folds every angle into that range.
                mom = $"{Mom.transform.position} facing {Mom.transform.rotation.eulerAngles.y:F0} armed {Mom.GetComponent<PlayerController>().armed} ammo {gun.ammo} health {Mom.GetComponent<Health>().currentHealth}";
            }
            if (Baby != null)
            {
                baby = $"hunger {Baby.HungerMeter} state {Baby.KState} at {Baby.transform.position} carried {Baby.Carried}";
            }
            // A missing wall counts 0 standing; otherwise each child with an enabled MeshRenderer
            // counts.
            int standing = Enumerable.Range(0, Wall == null ? 0 : Wall.transform.childCount).Count(i => Wall.transform.GetChild(i).GetComponent<MeshRenderer>().enabled);
            // Objects walks only active objects reachable from the scene roots, so prefabs and
            // hidden children are never counted.
            int enemies = Engine.Objects().Count(g => g.tag == "Enemies");
            int bullets = Engine.Objects().Count(g => g.GetComponent<Bullet>() != null && g.GetComponent<MeshRenderer>().enabled);
            // Invariant formatting prints t with two decimals, for example 1.00 after 50 frames of
            // 0.02 s. "scene asked" shows -1 right after Build.
            return FormattableString.Invariant($"t {Time.time:F2} | mom {mom} | food{Items.Foodtxt.text} scrap{Items.Scraptxt.text} bullets{Items.Bullettxt.text} | baby {baby} | wall {standing} standing | enemies {enemies} | bullets flying {bullets} | lose panel {LosePanel.activeSelf} | scene asked {SceneManager.lastLoaded}");
        }
    }
}
