using System;
using System.Linq;
using allazo;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>One test a job of the game, then the branches the jobs rest on, played on the start's own yard.</summary>
    public class JobTests
    {
        readonly Yard yard = Yard.Build();

        Transform Mom => yard.Mom.transform;
        GunController Gun => yard.Mom.GetComponent<GunController>();
        PlayerController Controller => yard.Mom.GetComponent<PlayerController>();

        void Until(Func<bool> done, int frames = 3000)
        {
            for (int i = 0; i < frames && !done(); i++)
            {
                yard.Play("x1");
            }
            Assert.True(done());
        }

        void TakeBaby()
        {
            Mom.position = yard.Baby.transform.position + new Vector3(1, 0, 0);
            yard.Play("Mouse1 x3");
        }

        static int Count(string name) => Engine.Objects().Count(g => g.name == name);

        [Fact]
        public void MomWalksRunsAndWalksArmedAlongTheWorldAxesTurnsToTheMouseAndTheCameraFollows()
        {
            yard.Play("x1");
            yard.Play("D x51");
            Assert.Equal(2.0f, Mom.position.x, 1);
            Assert.Equal(0f, Mom.position.z, 2);
            yard.Play("@700,300 x2");
            Assert.Equal(90f, Mom.rotation.eulerAngles.y, 0);
            // Running with Shift and W covers 3.2 units in 52 frames, against 2.0 in 51 when
            // walking.
            yard.Play("LeftShift W x52");
            Assert.Equal(3.2f, Mom.position.z, 1);
            Assert.Equal(0f, Mom.rotation.eulerAngles.y, 0);
            // Twenty frames of G arm Mom; walking armed then covers 1.2 units in 51 frames, less
            // than the 2.0 of unarmed walking.
            yard.Play("G x20");
            float z = Mom.position.z;
            yard.Play("S x51");
            Assert.Equal(1.2f, z - Mom.position.z, 2);
            // After 200 idle frames the camera should have caught up with Mom plus its offset on x
            // and z.
            yard.Play("x200");
            Assert.Equal(Mom.position.x + yard.Camera.offset.x, yard.Camera.transform.position.x, 1);
            Assert.Equal(Mom.position.z + yard.Camera.offset.z, yard.Camera.transform.position.z, 1);

            // Lifting Mom 0.2 above the ground must be undone within a single frame.
            Mom.position += new Vector3(0, 0.2f, 0);
            yard.Play("x1");
            Assert.Equal(0f, Mom.position.y, 3);
        }

        [Fact]
        public void GArmsAndDisarmsByTheAnimationEventsTakingTheBabyHidesTheGunAndGIsIgnoredWhileHoldingIt()
        {
            // Each G toggles, and 20 frames are played each time so the arm or disarm animation
            // event can fire before the gun's active flag is checked.
            yard.Play("G x20");
            Assert.True(yard.Gun.activeSelf);
            yard.Play("G x20");
            Assert.False(yard.Gun.activeSelf);
            Assert.False(Controller.armed);
            yard.Play("G x20");
            Assert.True(yard.Gun.activeSelf);

            TakeBaby();
            Assert.True(yard.Baby.Carried);
            Assert.False(yard.Gun.activeSelf);
            // G while carrying the baby leaves armed true and the gun still hidden.
            yard.Play("G x20");
            Assert.True(Controller.armed);
            Assert.False(yard.Gun.activeSelf);
        }

        [Fact]
        public void LeftMouseWhileArmedFiresOneBulletEachTimeBetweenBulletsWithFlareAndGunshot()
        {
            // Clicks while unarmed fire nothing. Armed, 30 frames of Mouse0 give exactly two
            // bullets with a flare each, and ammo ends at 18, so the gun starts with 20.
            yard.Play("Mouse0 x30");
            Assert.Equal(0, Count("Bullet"));
            yard.Play("G x20");
            yard.Play("Mouse0 x30");
            Assert.Equal(2, Count("Bullet"));
            Assert.Equal(2, Count("Flare"));
            Assert.Equal(18, Gun.ammo);
            Assert.True(Gun.SGunshot.isPlaying);
            Rigidbody bullet = Engine.Objects().First(g => g.name == "Bullet").GetComponent<Rigidbody>();
            // The bullet's speed along Mom's facing must equal bulletSpeed, which checks that the
            // shot leaves straight ahead.
            Assert.Equal(Gun.bulletSpeed, Vector3.Dot(bullet.velocity, Mom.forward), 3);
        }

        [Fact]
        public void NoShotAtZeroAmmoAndRechargeBringsItBackUpToMaxAmmo()
        {
            // At 0 ammo firing does nothing; 52 idle frames add exactly one rechargeAmount, and
            // starting from maxAmmo - 1, 110 more frames must stop at maxAmmo and not go past it.
            Gun.ammo = 0;
            yard.Play("G x20");
            yard.Play("Mouse0 x30");
            Assert.Equal(0, Count("Bullet"));
            Assert.Equal(0, Gun.ammo);
            yard.Play("x52");
            Assert.Equal(Gun.rechargeAmount, Gun.ammo);
            Gun.ammo = Gun.maxAmmo - 1;
            yard.Play("x110");
            Assert.Equal(Gun.maxAmmo, Gun.ammo);
        }

        [Fact]
        public void ABulletDamagesTheWallItHitsHidesWithSoundAndExplosionAndIsGoneAfterItsTimeToLive()
        {
            // Mom stands at x -1, where the layout test puts segment 3, so a shot straight ahead
            // hits that segment; 40 frames later it should be at 5 health.
            Mom.position = new Vector3(-1, 0, 0);
            yard.Play("x100");
            yard.Play("G x20");
            yard.Play("Mouse0");
            GameObject bullet = Engine.Objects().First(g => g.name == "Bullet");
            yard.Play("x40");
            Transform segment = yard.Wall.transform.GetChild(3);
            Assert.Equal(5, segment.GetComponent<Health>().currentHealth);
            Assert.False(bullet.GetComponent<MeshRenderer>().enabled);
            Assert.False(bullet.GetComponent<SphereCollider>().enabled);
            Assert.True(bullet.GetComponent<Bullet>().SBullHit.isPlaying);
            Assert.Equal(1, Count("Explosion"));
            yard.Play("x220");
            // After 220 more frames the bullet's time to live has run out, and the destroyed
            // object compares equal to null.
            Assert.True(bullet == null);
        }

        [Fact]
        public void HealthAtZeroKillsAKillableAndDestroysAnythingElse()
        {
            // One frame first, so the wall's segments exist before segment 0 is looked up.
            yard.Play("x1");
            Transform segment = yard.Wall.transform.GetChild(0);
            // A segment at zero health is only hidden; the != null check shows it was not
            // destroyed.
            segment.GetComponent<Health>().doDamage(5, 2);
            Assert.False(segment.GetComponent<MeshRenderer>().enabled);
            Assert.True(segment != null);

            Health obstacle = yard.Obstacle.GetComponent<Health>();
            // The first call leaves the obstacle at 1 health, and the second brings it to zero,
            // after which it is gone within a frame.
            obstacle.doDamage(1, 2);
            yard.Play("x1");
            Assert.Equal(1, obstacle.currentHealth);
            obstacle.doDamage(1, 1);
            yard.Play("x1");
            Assert.True(obstacle == null);

            // Mom is the killable case: lethal damage leads to the lose panel.
            yard.Mom.GetComponent<Health>().doDamage(100, 1);
            yard.Play("x1");
            Assert.True(yard.LosePanel.activeSelf);
        }

        [Fact]
        public void KillingMomPlaysFlyDeathWhoseDieEventShowsTheLosePanelAndRemovesHer()
        {
            yard.Play("x1");
            // At 40 frames after Kill the panel is still hidden and Mom is still present; by 51
            // both have changed, so the die event falls between those frames.
            yard.Mom.GetComponent<Player>().Kill();
            yard.Play("x40");
            Assert.False(yard.LosePanel.activeSelf);
            Assert.True(yard.Mom != null);
            yard.Play("x11");
            Assert.True(yard.LosePanel.activeSelf);
            Assert.True(yard.Mom == null);
        }

        [Fact]
        public void TheWallLaysItsSegmentsWithADoorGapAndBreakWallHidesOneLeavingDebrisForTenSeconds()
        {
            // A child that already carries the Wall Segment tag must be cleared away, leaving only
            // the four segments laid on the first frame. Their x values -5, -4, -2 and -1 leave -3
            // empty, which is the door gap.
            new GameObject("Old Segment") { tag = "Wall Segment" }.transform.parent = yard.Wall.transform;
            yard.Play("x1");
            Assert.Equal(4, yard.Wall.transform.childCount);
            float[] xs = Enumerable.Range(0, 4).Select(i => yard.Wall.transform.GetChild(i).position.x).ToArray();
            Assert.Equal(new[] { -5f, -4f, -2f, -1f }, xs.Select(x => (float)Math.Round(x, 3)));

            Transform segment = yard.Wall.transform.GetChild(1);
            // Breaking disables the renderer, collider and nav obstacle instead of destroying the
            // segment, so it can be rebuilt; the one Debris object is gone after 501 frames.
            yard.Wall.BreakWall(segment.GetComponent<WallSegment>());
            Assert.False(segment.GetComponent<MeshRenderer>().enabled);
            Assert.False(segment.GetComponent<BoxCollider>().enabled);
            Assert.False(segment.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled);
            Assert.Equal(1, Count("Debris"));
            yard.Play("x501");
            Assert.Equal(0, Count("Debris"));
        }

        [Fact]
        public void MomRebuildsABrokenSegmentWithARightClickOnlyWithEnoughScrap()
        {
            yard.Play("x1");
            Transform segment = yard.Wall.transform.GetChild(1);
            yard.Wall.BreakWall(segment.GetComponent<WallSegment>());
            // Mom stands by the broken segment at x -4. With 4 scrap the right click does nothing;
            // with 7 it rebuilds the segment and leaves 2, so a rebuild costs 5 and 4 is one
            // short.
            Mom.position = new Vector3(-4, 0, 5);
            GameManager.pickableItems.scrapCount = 4;
            yard.Play("Mouse1 x2");
            Assert.False(segment.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(4, GameManager.pickableItems.scrapCount);

            GameManager.pickableItems.scrapCount = 7;
            yard.Play("Mouse1 x2");
            Assert.True(segment.GetComponent<MeshRenderer>().enabled);
            Assert.True(segment.GetComponent<BoxCollider>().enabled);
            Assert.Equal(2, GameManager.pickableItems.scrapCount);
        }

        [Fact]
        public void WalkingOntoPickupsCountsThemOnTheHudAndRemovesThem()
        {
            // Sixty frames of W are expected to reach the food; Mom is placed straight onto the
            // other two pickups. The HUD then shows one food, five scrap and one bullets.
            yard.Play("W x60");
            Assert.True(yard.Food == null);
            Mom.position = yard.Scraps.transform.position;
            yard.Play("x2");
            Mom.position = yard.Bullets.transform.position;
            yard.Play("x2");
            Assert.True(yard.Scraps == null && yard.Bullets == null);
            Assert.Equal(" :1", yard.Items.Foodtxt.text);
            Assert.Equal(" :5", yard.Items.Scraptxt.text);
            Assert.Equal(" :1", yard.Items.Bullettxt.text);
        }

        [Fact]
        public void FoodLeftLyingIsGoneAfterFifteenSecondsAndTheOtherPickupsStay()
        {
            // After 749 frames the food is still there and two frames later it is gone, which pins
            // its lifetime between those counts, while scrap and bullets stay.
            yard.Play("x749");
            Assert.True(yard.Food != null);
            yard.Play("x2");
            Assert.True(yard.Food == null);
            Assert.True(yard.Scraps != null && yard.Bullets != null);
        }

        [Fact]
        public void HungerFallsEachIntervalAndTheBarColourAndFaceFollowIt()
        {
            Kid_Script baby = yard.Baby;
            // After 51 frames hunger has dropped one step to 99, and the bar is filled to 0.99 in
            // cyan with the first face shown. Values of 50 and 20 switch it to yellow with the
            // second face and red with the third; starting from 1, the next drop within 50 frames
            // loses the game.
            yard.Play("x51");
            Assert.Equal(99, baby.HungerMeter);
            Assert.Equal(0.99f, baby.HungerBar.fillAmount, 3);
            Assert.Equal(Color.cyan, baby.HungerBar.color);
            Assert.Equal(new[] { true, false, false }, baby.BFaces.Select(f => f.activeSelf));
            baby.HungerMeter = 50;
            yard.Play("x1");
            Assert.Equal(Color.yellow, baby.HungerBar.color);
            Assert.Equal(new[] { false, true, false }, baby.BFaces.Select(f => f.activeSelf));
            baby.HungerMeter = 20;
            yard.Play("x1");
            Assert.Equal(Color.red, baby.HungerBar.color);
            Assert.Equal(new[] { false, false, true }, baby.BFaces.Select(f => f.activeSelf));
            baby.HungerMeter = 1;
            yard.Play("x50");
            Assert.True(yard.LosePanel.activeSelf);
        }

        [Fact]
        public void TheBabyCrawlsToContentPointsIdlesBetweenAndCrawlsToStarvingPointsWhenHungry()
        {
            Kid_Script baby = yard.Baby;
            // The baby should settle in state 5 within DistSwitch of a content point. Moving every
            // content point 3 along z makes it leave state 5 for 0 and settle again at the moved
            // point chosen by RandPt. At hunger 20 it reaches state 2, and 50 frames bring it 1
            // unit closer to its starvation point.
            Until(() => baby.KState == 5);
            Assert.True(baby.agent.remainingDistance <= baby.DistSwitch);
            foreach (GameObject content in baby.ContentPts)
            {
                content.transform.position += new Vector3(0, 0, 3);
            }
            Until(() => baby.KState != 5);
            Assert.Equal(0, baby.KState);
            Until(() => baby.KState == 5);
            Assert.True((baby.ContentPts[baby.RandPt].transform.position - baby.transform.position).magnitude <= baby.DistSwitch);
            baby.HungerMeter = 20;
            Until(() => baby.KState == 2);
            Vector3 point = baby.StarvePts[baby.RandPt].transform.position;
            float before = (point - baby.transform.position).magnitude;
            yard.Play("x50");
            Assert.Equal(before - 1, (point - baby.transform.position).magnitude, 1);
        }

        [Fact]
        public void MomTakesTheBabyCarriesItAtBBPosFeedsItAndSetsItDownWithALeftClick()
        {
            // With hunger 85 and 3 food, taking the baby sets state 3, brings hunger to 100 and
            // leaves 1 food. While carried it follows BBPos on x and z as Mom's child; one left
            // click puts it down in state 5 with no parent and clears holdBaby.
            Kid_Script baby = yard.Baby;
            yard.Play("x1");
            GameManager.pickableItems.foodCount = 3;
            baby.HungerMeter = 85;
            TakeBaby();
            Assert.True(baby.Carried);
            Assert.Equal(3, baby.KState);
            Assert.Equal(100, baby.HungerMeter);
            Assert.Equal(1, GameManager.pickableItems.foodCount);
            yard.Play("W x30");
            Transform bbPos = baby.BBPos.transform;
            Assert.Equal(bbPos.position.x, baby.transform.position.x, 3);
            Assert.Equal(bbPos.position.z, baby.transform.position.z, 3);
            Assert.True(baby.transform.parent == Mom);

            yard.Play("Mouse0");
            Assert.False(baby.Carried);
            Assert.Equal(5, baby.KState);
            Assert.True(baby.transform.parent == null);
            Assert.False(Controller.anim.GetBool("holdBaby"));
        }

        [Fact]
        public void ABabyTakenDuringItsIdleWaitLeavesIdleOnceSetDown()
        {
            // Taken while idling and put down 200 frames later, the baby must still leave state 5
            // within 200 frames.
            Kid_Script baby = yard.Baby;
            Until(() => baby.KState == 5 && baby.IdleActive);
            TakeBaby();
            yard.Play("x200");
            yard.Play("Mouse0");
            Until(() => baby.KState != 5, 200);
        }

        [Fact]
        public void AtAnUnrestPointTheDangerCountdownKillsTheBabyAndShowsTheLosePanel()
        {
            yard.Play("x1");
            // A large HungerDropInterval keeps hunger at 50 for the whole test; that sends the
            // baby in state 1 to an unrest point, where the countdown starts. DangerImg shows a
            // frame later, and within 300 frames the baby is destroyed and the lose panel is
            // shown.
            yard.Baby.HungerDropInterval = 1000;
            yard.Baby.HungerMeter = 50;
            Until(() => yard.Baby.DangActive);
            Assert.Equal(1, yard.Baby.KState);
            Assert.True((yard.Baby.UnrestPts[yard.Baby.RandPt].transform.position - yard.Baby.transform.position).magnitude <= yard.Baby.DistSwitch);
            yard.Play("x1");
            Assert.True(yard.Baby.DangerImg.activeSelf);
            Until(() => yard.Baby == null, 300);
            Assert.True(yard.LosePanel.activeSelf);
        }

        [Fact]
        public void TakingTheBabyCancelsTheDangerCountdownAndALaterUnrestPointStartsAnother()
        {
            Kid_Script baby = yard.Baby;
            yard.Play("x1");
            baby.HungerDropInterval = 1000;
            baby.HungerMeter = 50;
            Until(() => baby.DangActive);
            // When the baby is taken during the countdown, 300 frames pass without death or an
            // active countdown; once it is set down, reaching another unrest point starts a new
            // countdown.
            TakeBaby();
            yard.Play("x300");
            Assert.False(baby.Death);
            Assert.False(baby.DangActive);
            Assert.False(yard.LosePanel.activeSelf);
            yard.Play("Mouse0");
            Until(() => baby.DangActive);
        }

        [Fact]
        public void ThePlaypenStateStartsOneCribTimerThatReturnsToIdle()
        {
            Kid_Script baby = yard.Baby;
            yard.Play("x1");
            // Forcing state 4 returns the baby to state 5 after 251 frames; taking it afterwards
            // gives state 3 within one frame.
            baby.KState = 4;
            yard.Play("x251");
            Assert.Equal(5, baby.KState);
            TakeBaby();
            yard.Play("x1");
            Assert.Equal(3, baby.KState);
        }

        [Fact]
        public void TheBabyKeepsToTheGround()
        {
            yard.Play("x1");
            // Raised by 0.2, the baby is back at height 0 one frame later and reports onGround.
            yard.Baby.transform.position += new Vector3(0, 0.2f, 0);
            yard.Play("x1");
            Assert.Equal(0f, yard.Baby.transform.position.y, 3);
            Assert.True(yard.Baby.GetComponent<Baby>().onGround);
        }

        [Fact]
        public void WavesSpawnTheirEnemiesAfterEachDelayAndAGruntsAttackKillsTheSegmentItReachesTurnedAway()
        {
            // The first enemies appear between frames 249 and 251, at x -4 and x 5 with a yaw of
            // 180. Thirty frames later the grunt at x -4 has killed segment 1, which the layout
            // puts at -4, and segment 0 is untouched. Five hundred frames on, three grunts exist.
            yard.Play("x249");
            Assert.Equal(0, Count("Grunt"));
            yard.Play("x2");
            GameObject[] grunts = Engine.Objects().Where(g => g.tag == "Enemies").ToArray();
            Assert.Equal(new[] { -4f, 5f }, grunts.Select(g => g.transform.position.x));
            Assert.All(grunts, g => Assert.Equal(180f, g.transform.rotation.eulerAngles.y, 1));
            Transform segment = yard.Wall.transform.GetChild(1);
            yard.Play("x30");
            Assert.False(segment.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(0f, segment.rotation.eulerAngles.y, 1);
            Assert.True(yard.Wall.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
            yard.Play("x500");
            Assert.Equal(3, Count("Grunt"));
        }

        [Fact]
        public void AnAttackColliderKillsTheBaby()
        {
            // Once the enemies are out, the baby is placed at x -4 and z 6.6, where an attack
            // collider is expected to reach it within 30 frames.
            yard.Play("x251");
            yard.Baby.transform.position = new Vector3(-4, 0, 6.6f);
            yard.Play("x30");
            Assert.True(yard.Baby == null);
            Assert.True(yard.LosePanel.activeSelf);
        }

        [Fact]
        public void AnAttackColliderEnteringAnObstacleTakesOneFromItsHealth()
        {
            Health obstacle = yard.Obstacle.GetComponent<Health>();
            // Health 2 after 280 frames shows one attack hit; the obstacle is gone by frame 430.
            yard.Play("x280");
            Assert.Equal(2, obstacle.currentHealth);
            yard.Play("x150");
            Assert.True(obstacle == null);
        }

        [Fact]
        public void TheLosePanelsButtonLoadsSceneZero()
        {
            yard.Play("x1");
            yard.Play("menu");
            Assert.Equal(0, SceneManager.lastLoaded);
            Assert.True(yard.Mom == null && yard.Wall == null);
        }

        /// <summary>
        /// A minimal Interactable that records who used it.
        /// </summary>
        class Lever : MonoBehaviour, Interactable
        {
            public GameObject usedBy;

            public void InteractionAction(GameObject interactor) => usedBy = interactor;
        }

        [Fact]
        public void ARightClickUsesAnInteractableThatMomFaces()
        {
            // Each lever gets a trigger sphere; one sits 0.8 ahead of Mom along z and one 0.8
            // behind, and only the one ahead may be used.
            Lever Place(Vector3 position)
            {
                var g = new GameObject("Lever");
                g.transform.position = position;
                g.AddComponent<SphereCollider>().isTrigger = true;
                return g.AddComponent<Lever>();
            }
            yard.Play("x1");
            Lever ahead = Place(new Vector3(0, 0, 0.8f)), behind = Place(new Vector3(0, 0, -0.8f));
            yard.Play("Mouse1 x2");
            Assert.True(ahead.usedBy == yard.Mom);
            Assert.True(behind.usedBy == null);
        }
    }
}
