using System.Linq;
using DORLABEX.Math;
using FishIdle;
using DORLABEX.UI;
using FishIdle.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The boat's weapon catches fish, the sea refills, the player goes ashore and
    /// boards again, a full boat puts the weapon away.</summary>
    public class BoatAndFishTests
    {
        /// <summary>Boots and runs until the main scene is up and the sea is filled.</summary>
        static string Boot(string data = null) => GameBoot.Boot(data, 60);

        /// <summary>
        /// These are expression-bodied, so each access looks the object up again and none holds a
        /// component across a second Boot.
        /// </summary>
        static BrivaRioController Briva => GameBoot.Find<BrivaRioController>();
        static TotalCSVTablesSO Tables => GameBoot.Find<MgrSO>().csvTablesSo;
        /// <summary>
        /// Single() throws unless the weapon has exactly one trigger zone.
        /// </summary>
        static TriggerEventBase WeaponZone => GameBoot.Find<WeaponCtr>().EventTriggers.Single();

        /// <summary>The live fish the sea shows (views with a live entity).</summary>
        static FishView[] LiveFish() =>
            Object.FindObjectsOfType<FishView>().Where(v => v.entity != null && v.entity.alive).ToArray();

        /// <summary>A physics trigger message, as the engine sends it to a trigger zone.</summary>
        static void Touch(TriggerEventBase zone, string message, Collider other) => GameBoot.Trigger(zone, message, other);

        /// <summary>
        /// Stands in for the weapon touching the fish: the fish's collider enters the weapon's
        /// zone.
        /// </summary>
        static void Hit(FishView fish) => Touch(WeaponZone, "OnTriggerEnter", fish.fishCollider);

        /// <summary>
        /// HugeNum values are compared as floats; one that TryGetFloat cannot read becomes NaN.
        /// </summary>
        static float F(HugeNum n) => n.TryGetFloat(out var f) ? f : float.NaN;

        /// <summary>
        /// A level never caught has no key in the boat's dictionary and counts as 0.
        /// </summary>
        static int Caught(int level) => GameBoot.PD.Boat_FishDic.value.TryGetValue(level, out var n) ? n : 0;

        /// <summary>
        /// One second past the configured death-to-boat time, so after a run this long a killed
        /// fish's produce and exp have reached the boat.
        /// </summary>
        static float DeathToBoat => DataManager.Instance.debugConf.FishDeath2BoatTime() + 1f;

        /// <summary>
        /// Live fish plus GameLoop's cachedFishes; the respawn tests compare this sum with the cap.
        /// </summary>
        static int Population => GameLoop.Instance.aliveFishCount + GameLoop.Instance.cachedFishes.Count;

        static void Stick(CustomFloatingJoystick stick, Vector2 direction)
        {
            // Press at a fixed point, then drag 1000 units along direction; the stick stays held
            // until the caller sends OnPointerUp.
            var at = new Vector2(300f, 300f);
            stick.OnPointerDown(new PointerEventData { position = at });
            stick.OnDrag(new PointerEventData { position = at + direction * 1000f });
        }

        [Fact]
        public void TheBoatWeaponCatchesAFishThatLandsOnTheBoat()
        {
            // The seed fixes which fish fill the sea; First throws unless one has blood at most
            // the weapon's attack.
            Random.InitState(11);
            Boot();
            var pd = GameBoot.PD;
            var fish = LiveFish().First(f => f.entity.fishInfo.blood <= Briva.CalATK());
            var entity = fish.entity;
            var info = entity.fishInfo;

            // One blow kills it: the catch is counted at once, but produce and exp only reach the
            // boat after DeathToBoat.
            Hit(fish);

            Assert.False(entity.alive);
            Assert.Equal(1, Caught(info.level));
            GameBoot.Run(DeathToBoat);
            Assert.Equal(info.produce, pd.Boat_Fish.value);
            Assert.Equal(info.exp, pd.CurrentExp.value);
        }

        [Fact]
        public void AHiddenHealthBarHidesEachOfItsGraphicsAndShowsThemAgain()
        {
            Boot();
            var bar = GameLoop.Instance.CreateFishHpBarView();
            bar.Undisplay();
            Assert.All(bar.renderers, g => Assert.False(g.enabled));
            bar.Display();
            Assert.All(bar.renderers, g => Assert.True(g.enabled));
        }

        [Fact]
        public void AFishKilledWhileItHasNoViewIsStillRemovedFromTheSea()
        {
            Random.InitState(11);
            Boot();
            var entity = LiveFish().First(f => f.entity.fishInfo.blood <= Briva.CalATK()).entity;
            Hit(entity.view);
            // Drops the view after the killing blow and before the death-to-boat delay runs out.
            entity.RemoveGamePlayView();   // as when its knockback takes it out of the safe area
            GameBoot.Run(DeathToBoat);
            Assert.True(entity.destroyed);
            Assert.DoesNotContain(entity, GameLoop.Instance.gameObjects);
        }

        [Fact]
        public void TheSeaFillsToThePopulationCapWithThePondsFish()
        {
            Random.InitState(12);
            Boot();
            var general = DataManager.Instance.GetGeneral();
            var pond = Tables.GetTable<FishPondTable>().GetInfoByLv(GameBoot.PD.fishPondLevel.value);

            // The cap comes from the general config's maxFishNum and the sea is filled to it by
            // the end of Boot.
            Assert.Equal((int)general.maxFishNum, GameLoop.Instance.fishCapacity);
            Assert.Equal(GameLoop.Instance.fishCapacity, Population);
            var shown = LiveFish();
            Assert.NotEmpty(shown);
            Assert.All(shown, f => Assert.InRange(f.entity.fishInfo.level, pond.lowFishId, pond.highFishId));
            Assert.All(shown, f => Assert.True(GameLoop.Instance.IsInSafeArea(ref f.entity.position)));
        }

        [Fact]
        public void CaughtFishRespawnAfterTheWaitUpToTheCap()
        {
            Random.InitState(13);
            Boot();
            var loop = GameLoop.Instance;
            // step is how many fish one respawn adds.
            int cap = loop.fishCapacity, step = DataManager.Instance.GetGeneral().refreshFishNum;
            float interval = DataManager.Instance.GetGeneral().fishRespawnTime;
            var atk = Briva.CalATK();
            // Kills one more than a batch, so two batches are needed to refill. Example: cap 20,
            // step 3 kills 4, leaving 16; the first batch gives 19 and the next tops up to 20.
            foreach (var fish in LiveFish().Where(f => f.entity.fishInfo.blood <= atk).Take(step + 1)) Hit(fish);
            GameBoot.Run(DeathToBoat);
            Assert.Equal(cap - step - 1, Population);

            float wait = loop.fishSpawn.respawnWaitTime;
            // 0.3 s before the wait ends nothing has respawned; one second later the first batch
            // has.
            if (wait > 0.3f) GameBoot.Run(wait - 0.3f);
            Assert.Equal(cap - step - 1, Population);
            GameBoot.Run(1f);
            Assert.Equal(cap - 1, Population);
            GameBoot.Run(interval);
            Assert.Equal(cap, Population);
            // A further interval at the cap adds nothing.
            GameBoot.Run(interval);
            Assert.Equal(cap, Population);
        }

        [Fact]
        public void TheFishAdBuffHalvesTheRespawnWait()
        {
            Random.InitState(17);
            Boot();
            int cap = GameLoop.Instance.fishCapacity, step = DataManager.Instance.GetGeneral().refreshFishNum;
            var atk = Briva.CalATK();
            foreach (var fish in LiveFish().Where(f => f.entity.fishInfo.blood <= atk).Take(step)) Hit(fish);
            GameBoot.Run(DeathToBoat);
            Assert.Equal(cap - step, Population);

            float wait = GameLoop.Instance.fishSpawn.respawnWaitTime;
            // The buff is added after the wait has started; with wait > 2, wait / 2 + 0.5 is well
            // short of the full wait (wait 10 runs 5.5 s), so a full sea proves the wait was
            // halved.
            Assert.True(wait > 2f);
            GameBoot.Find<AdBuffManager>().AddBuff(CDTimerType.AD_FISH_CD, 60f);
            GameBoot.Run(wait / 2f + 0.5f);
            Assert.Equal(cap, Population);
        }

        [Fact]
        public void CaughtFishStayCaughtAcrossARestart()
        {
            Random.InitState(18);
            var data = Boot();
            int cap = GameLoop.Instance.fishCapacity;
            var atk = Briva.CalATK();
            foreach (var fish in LiveFish().Where(f => f.entity.fishInfo.blood <= atk).Take(3)) Hit(fish);
            GameBoot.Run(DeathToBoat);
            // Quit is broadcast before rebooting with the string the first Boot returned; the
            // three caught fish must not come back.
            EngineHost.Broadcast("OnApplicationQuit");

            Boot(data);
            Assert.Equal(cap - 3, Population);
        }

        [Fact]
        public void AHitBelowTheFishHpLeavesItAliveAndItIsCaughtOnlyOnce()
        {
            // A pond one level up: its weakest fish outlasts the first weapon's blow.
            var data = Boot();
            // The pond level is set, then the game quits and reboots so the sea is refilled from
            // that level's fish; the seed is set only before the second boot, which fills the sea
            // the test reads.
            GameBoot.PD.fishPondLevel.Set(2);
            EngineHost.Broadcast("OnApplicationQuit");
            Random.InitState(14);
            Boot(data);
            var atk = Briva.CalATK();
            var fish = LiveFish().First(f => f.entity.fishInfo.blood > atk);
            var entity = fish.entity;
            var blood = entity.fishInfo.blood;

            Hit(fish);
            Assert.True(entity.alive);
            // One blow takes atk / blood of its health. Example: atk 30, blood 100 leaves hpRatio
            // 0.7.
            Assert.Equal(1f - F(atk) / F(blood), entity.health.hpRatio, 3);
            Assert.Equal(0, Caught(entity.fishInfo.level));

            // Knocked back, the fish is out of reach; afterwards the weapon's zone hurts it again while it stays inside.
            Touch(WeaponZone, "OnTriggerStay", fish.fishCollider);
            // A stay message at once does no damage: the knocked-back fish is not hit again yet.
            Assert.Equal(1f - F(atk) / F(blood), entity.health.hpRatio, 3);
            int hits = 1;
            // At most 56 * 30 frames; each frame where the fish has a view and is not invincible
            // counts one more blow, so it takes ceil(blood / atk) blows, 4 for 100 / 30.
            for (int frame = 0; entity.alive && frame < 56 * 30; frame++)
            {
                EngineHost.Step(1);
                if (!entity.invincible && entity.view != null) { Touch(WeaponZone, "OnTriggerStay", entity.view.fishCollider); hits++; }
            }
            Assert.False(entity.alive);
            Assert.Equal(Mathf.CeilToInt(F(blood) / F(atk)), hits);
            // A stay after death must not count the catch a second time.
            Touch(WeaponZone, "OnTriggerStay", fish.fishCollider);
            Assert.Equal(1, Caught(entity.fishInfo.level));
        }

        [Fact]
        public void GoingAshoreAndBoardingAgainMovesThePlayerAndTheStick()
        {
            Boot();
            var land = GameBoot.Find<BoatLandTrigger>();
            var boat = GameBoot.Find<BoatCtr>();
            var player = GameBoot.Find<PlayerCtr>();
            var stick = GameBoot.Find<CustomFloatingJoystick>();
            var scene = GameBoot.Find<MainScene>();

            // The boat's collider staying in the land zone takes the player ashore and hands the
            // stick from the boat to the player.
            Touch(land, "OnTriggerStay", boat.GetComponent<Collider>());
            Assert.False(Briva.IsOnBoat);
            Assert.Same(scene.landPos, player.transform.parent);
            Assert.Same(stick, player.variableJoystick);
            Assert.Null(boat.variableJoystick);
            // 3.5 s lets the boat settle at its stop point.
            GameBoot.Run(3.5f);
            Assert.Equal(boat.boatStopPoint.position, boat.transform.position);

            // The player's collider in the zone boards again and hands the stick back to the boat.
            Touch(land, "OnTriggerStay", player.GetComponent<Collider>());
            Assert.True(Briva.IsOnBoat);
            Assert.Same(boat.playerPoint, player.transform.parent);
            Assert.Same(stick, boat.variableJoystick);
            Assert.Null(player.variableJoystick);
        }

        [Fact]
        public void AshoreTheWeaponIsPutAwayAndTheLandZoneAnswersOnlyTheSideInControl()
        {
            Random.InitState(15);
            Boot();
            var land = GameBoot.Find<BoatLandTrigger>();
            var boat = GameBoot.Find<BoatCtr>();
            var player = GameBoot.Find<PlayerCtr>();
            var weapon = GameBoot.Find<WeaponCtr>();
            var stick = GameBoot.Find<CustomFloatingJoystick>();

            // On board, the player's collider and a held stick do not take the player ashore.
            Touch(land, "OnTriggerStay", player.GetComponent<Collider>());
            Stick(stick, Vector2.right);
            Touch(land, "OnTriggerStay", boat.GetComponent<Collider>());
            Assert.True(Briva.IsOnBoat);
            // Released, the stick no longer blocks the boat's collider from taking the player
            // ashore.
            stick.OnPointerUp(new PointerEventData());

            Touch(land, "OnTriggerStay", boat.GetComponent<Collider>());
            Assert.False(Briva.IsOnBoat);
            // Ashore the weapon is off and its collider disabled, so a hit leaves the fish at full
            // health.
            Assert.False(Briva.WeaponAble.value);
            Assert.False(weapon.GetComponent<Collider>().enabled);
            var fish = LiveFish().First();
            Hit(fish);
            Assert.Equal(1f, fish.entity.health.hpRatio);
            // A second touch by the boat while already ashore changes nothing.
            Touch(land, "OnTriggerStay", boat.GetComponent<Collider>());
            Assert.False(Briva.IsOnBoat);

            // Boarding turns the weapon back on and the same hit now hurts.
            Touch(land, "OnTriggerStay", player.GetComponent<Collider>());
            Assert.True(Briva.WeaponAble.value);
            Assert.True(weapon.GetComponent<Collider>().enabled);
            Hit(fish);
            Assert.True(fish.entity.health.hpRatio < 1f);
        }

        [Fact]
        public void TheStickSteersTheBoatOnBoardAndThePlayerAshore()
        {
            Boot();
            var boat = GameBoot.Find<BoatCtr>();
            var player = GameBoot.Find<PlayerCtr>();
            var stick = GameBoot.Find<CustomFloatingJoystick>();

            var boatFrom = boat.transform.position;
            Stick(stick, Vector2.right);
            GameBoot.Run(1f);
            stick.OnPointerUp(new PointerEventData());
            // On board the stick moves the boat, and the player stays on its playerPoint.
            Assert.True(boat.transform.position.x > boatFrom.x + 1f);
            Assert.Same(boat.playerPoint, player.transform.parent);
            // Released at full speed, the boat's drag stops it within a few seconds, inside the sea.
            GameBoot.Run(3f);
            var stopped = boat.transform.position;
            GameBoot.Run(3f);
            Assert.True(Vector3.Distance(stopped, boat.transform.position) < 0.05f, $"{stopped} -> {boat.transform.position}");
            Assert.True(stopped.magnitude < GameBoot.Find<FishMoveEnv>().radius);

            // Going ashore, then the stick moves the player along z while the boat stays put.
            Touch(GameBoot.Find<BoatLandTrigger>(), "OnTriggerStay", boat.GetComponent<Collider>());
            GameBoot.Run(3.5f);
            boatFrom = boat.transform.position;
            var playerFrom = player.transform.position;
            Stick(stick, Vector2.up);
            GameBoot.Run(1f);
            Assert.True(player.transform.position.z > playerFrom.z + 1f);
            Assert.Equal(boatFrom, boat.transform.position);
        }

        [Fact]
        public void AFullBoatPutsTheWeaponAwayUntilItHasRoomAgain()
        {
            Random.InitState(16);
            Boot();
            var pd = GameBoot.PD;
            var weapons = Tables.GetTable<BoatWeaponTable>();
            var fish = LiveFish().First();

            // Filling the boat to its hold size marks it full and disables the weapon; a hit does
            // no damage.
            pd.Boat_Fish.Set(weapons.GetCurMaxWareHouse());
            Assert.True(Briva.IsCapacityFull.value);
            Assert.False(Briva.WeaponAble.value);
            Hit(fish);
            Assert.Equal(1f, fish.entity.health.hpRatio);

            // A weapon level up brings a bigger hold.
            pd.goldCount.Set(weapons.GetCost());
            // Upgrading needs its cost in gold; the new level's bigger hold makes the boat no
            // longer full.
            new CMD_BW_Upgrade().Execute();
            Assert.True(weapons.GetCurMaxWareHouse() > pd.Boat_Fish.value);
            Assert.False(Briva.IsCapacityFull.value);
            Assert.True(Briva.WeaponAble.value);

            // Full again, then the catch is unloaded at the dock.
            pd.Boat_Fish.Set(weapons.GetCurMaxWareHouse());
            Assert.False(Briva.WeaponAble.value);
            // The push-fish event unloads the boat within 5 s, emptying Boat_Fish and enabling the
            // weapon again.
            GlobalEvent.PushFishEvent.Emit();
            GameBoot.Run(5f);
            Assert.Equal(HugeNum.zero, pd.Boat_Fish.value);
            Assert.True(Briva.WeaponAble.value);
            Hit(fish);
            // The entity may be gone once the fish is caught, so null counts as not alive.
            Assert.False(fish.entity?.alive ?? false);
        }
    }
}
