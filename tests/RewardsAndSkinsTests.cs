/*
 * Each test boots the game through GameBoot, changes PlayerData directly or clicks UI buttons,
 * advances time with GameBoot.Run or EngineHost.Step, and then checks player data, panel
 * visibility and buff timers. The tests cover pond level-ups, fish purchases, skins, floating
 * reward chests and ad buffs. Rewarded videos run through AdService.current, and WatchAd switches
 * its FastForward flag on only around a click. Tests that depend on spawns seed UnityEngine.Random
 * first so the same fish and chests appear on every run. Handlers added to GlobalEvent are removed
 * again so they cannot count events in later tests.
 */
using System.Linq;
using DORLABEX.Advertisement;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.UI;
using FishIdle;
using FishIdle.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pond level-up, buying fish, skins, floating reward chests, ad buffs.</summary>
    public class RewardsAndSkinsTests
    {
        /// <summary>
        /// Read from GameBoot.PD on every use, so it always refers to the player data of the most
        /// recent boot.
        /// </summary>
        static PlayerData PD => GameBoot.PD;

        /// <summary>
        /// Tables are looked up by type through DataManager.Instance, so T must be the exact
        /// ScriptableObject table type.
        /// </summary>
        static T Table<T>() where T : ScriptableObject => DataManager.Instance.GetTable<T>();

        static void Boot()
        {
            GameBoot.Boot();
            // Clears a FastForward flag that an earlier test may have left on, so videos take
            // their normal time unless WatchAd asks otherwise.
            AdService.current.FastForward = false;
        }

        /// <summary>
        /// Button.onClick.Invoke calls the listeners even when the button is not interactable, so a
        /// click on a disabled button tests the handler's own guard and not only the UI state.
        /// </summary>
        static void Click(Component c) => c.GetComponent<Button>().onClick.Invoke();

        static bool IsOpen<T>() where T : Component
        {
            // A view that was never created or has been destroyed comes back null and counts as
            // closed.
            var v = GameBoot.Find<T>();
            return v != null && v.gameObject.activeInHierarchy;
        }

        /// <summary>Clicks a rewarded-video button; the video closes with its reward after 1 s of unscaled time,
        /// or at once with the cheat's FastForward.</summary>
        static void WatchAd(SimpleRewardVideoButton b, bool fastForward = true)
        {
            // The flag is on only while the click starts the video and is switched off straight
            // after, so later videos in the same test run normally.
            AdService.current.FastForward = fastForward;
            Click(b);
            AdService.current.FastForward = false;
            // Without fast forward, these steps let the video finish and hand out its reward
            // before the caller's asserts.
            if (!fastForward) EngineHost.Step(60);
        }

        /// <summary>The engine's trigger message.</summary>
        static void OnTriggerEnter(MonoBehaviour target, Collider other) => GameBoot.Trigger(target, "OnTriggerEnter", other);

        /// <summary>
        /// First throws if no row has this id, so the skin panel must already have been opened once
        /// to create its rows.
        /// </summary>
        static UISkinItem SkinItem(int id) => Object.FindObjectsOfType<UISkinItem>().First(i => i.skinId == id);

        // ------------------------------------------------------------------ fish pond level-up

        [Fact]
        public void PondLevelsUpFromTheUpgradeButtonWithTheDoubledAdReward()
        {
            Boot();
            var table = Table<FishPondTable>();
            var skins = Table<SkinTable>();
            int reward = table.GetUpgradeReward();
            // The skin that pond level 2 unlocks; it must still be locked at level 1, or the later
            // change of state would show nothing.
            var pondSkin = skins.infos.First(s => s.unlockType == UnLockType.Pond_Level && s.unlockNum == 2);
            Assert.Equal(SkinState._1_Lock, PD.SkinStates.Get(pondSkin.id));
            // A visit to the skin shop: its rows are kept, hidden, and still follow gems and skin states.
            MainScene.OpenPanel<UISkin_V>();
            EngineHost.Step(1);
            MainScene.ClosePanel<UISkin_V>();

            var btn = GameBoot.Find<FishPondUpgradeBtn>();
            // Exactly the exp this level needs, which is the threshold for the upgrade button to
            // appear.
            PD.CurrentExp.Set(table.GetCurTotalExp());
            Assert.True(btn.gameObject.activeInHierarchy);
            Click(btn);
            var pond = GameBoot.Find<UIFishPond_V>();
            Assert.True(IsOpen<UIFishPond_V>());
            // The real video path without fast forward; the assertion on the gem count below
            // expects the doubled reward.
            WatchAd(pond.refBT_Grade, fastForward: false);

            Assert.Equal(2, PD.fishPondLevel.value);
            Assert.Equal(0, PD.CurrentExp.value);
            // A fresh boot starts with no gems, so the balance equals twice the level-up reward.
            Assert.Equal(2 * reward, PD.Gem.value);
            Assert.False(IsOpen<UIFishPond_V>());
            Assert.False(btn.gameObject.activeSelf);
            Assert.Equal(SkinState._2_NotOwn, PD.SkinStates.Get(pondSkin.id));
            Assert.Equal("LV.2", GameBoot.Find<UIMain_V>().refCurrentLv.text);
            // The reopened shop offers what the gems cover.
            MainScene.OpenPanel<UISkin_V>();
            EngineHost.Step(1);
            // For each gem skin the expected state of the buy button is "for sale and affordable",
            // and the sequences are compared element by element in table order.
            Assert.Equal(skins.infos.Where(s => s.tokenType == TokenType.Gem).Select(s => PD.SkinStates.Get(s.id) == SkinState._2_NotOwn && s.cost <= PD.Gem.value),
                skins.infos.Where(s => s.tokenType == TokenType.Gem).Select(s => SkinItem(s.id).btn_Buy.button.interactable));
        }

        [Fact]
        public void PondUpgradeNeedsFullExpAndAFurtherLevel()
        {
            Boot();
            var table = Table<FishPondTable>();
            var btn = GameBoot.Find<FishPondUpgradeBtn>();
            int gems = 0;
            // Level by level through the panel's close button (no video): the single reward each time.
            for (int lv = 1; lv < table.MaxLv(); lv++)
            {
                // Below the needed exp the button stays hidden.
                PD.CurrentExp.Set(table.GetCurTotalExp() - 1);
                Assert.False(btn.gameObject.activeSelf);
                PD.CurrentExp.Set(table.GetCurTotalExp());
                // The expected gem total grows by the single reward each level, because closing
                // the panel skips the doubled video reward.
                gems += table.GetUpgradeReward();
                Click(btn);
                EngineHost.Step(1);
                Click(GameBoot.Find<UIFishPond_V>().refBT_Close);
                Assert.False(IsOpen<UIFishPond_V>());
                Assert.Equal(lv + 1, PD.fishPondLevel.value);
                Assert.Equal(gems, PD.Gem.value);
            }

            // At the top level full exp shows no button, and the upgrade is refused.
            PD.CurrentExp.Set(table.GetCurTotalExp());
            Assert.False(btn.gameObject.activeSelf);
            // The button is hidden at the top level, so the command is run directly to check that
            // it also refuses.
            new CMD_POND_Upgrade(table.GetUpgradeReward()).Execute();
            Assert.Equal(table.MaxLv(), PD.fishPondLevel.value);
            Assert.Equal(gems, PD.Gem.value);
        }

        // ------------------------------------------------------------------ buy fish in the house

        /// <summary>Catches <paramref name="n"/> fish with the boat weapon, which makes room in the pond.</summary>
        static void CatchFish(int n)
        {
            // The first run gives the pond time to fill with fish before any of them are picked.
            GameBoot.Run(2f);
            var weapon = GameBoot.Find<WeaponCtr>();
            // ToArray takes a snapshot of the first n live fish, so fish that die or spawn during
            // the loop do not change which ones are hit. If fewer than n live fish exist, fewer
            // are caught.
            foreach (var v in Object.FindObjectsOfType<FishView>().Where(v => v.entity != null && v.entity.alive).Take(n).ToArray())
                for (int i = 0; i < 300 && v.entity != null && v.entity.alive; i++)
                {
                    // Hits the same fish once per step until it dies, up to 300 steps.
                    weapon.HandleTrigger(v.fishCollider);
                    EngineHost.Step(1);
                }
            GameBoot.Run(3f);
        }

        [Fact]
        public void BuysFishInTheHouse()
        {
            // A fixed seed makes the same fish spawn and get caught, so room is the same on every
            // run.
            Random.InitState(13);
            Boot();
            CatchFish(3);
            var loop = GameLoop.Instance;
            int room = loop.buyableFishNum;
            Assert.True(room > 0);

            var table = Table<FishPondTable>();
            // Adds enough gold to buy every free place in the pond.
            PD.goldCount.Add(table.GetBuyFishCost(room, out _));
            MainScene.OpenPanel<UIHouse_V>();
            var house = GameBoot.Find<UIHouse_V>();
            // The slider's starting value is the count that Buy will purchase, and it must lie
            // between one fish and all the room.
            int count = (int)house.refFishSlider.value;
            Assert.InRange(count, 1, room);
            Assert.Equal(new[] { "Double exp", "Faster fish" }, new[] { house.refActive_1.text, house.refActive_2.text });
            var gold = PD.goldCount.value;
            var cost = table.GetBuyFishCost(count, out _);
            Click(house.refBT_Buy);

            // The actual cost is worked out again for the slider's count, so the check holds
            // whichever count the slider starts at.
            Assert.Equal(gold - cost, PD.goldCount.value);
            Assert.Equal(room - count, loop.buyableFishNum);
        }

        [Fact]
        public void BuyingFishNeedsRoomInThePondAndGold()
        {
            Random.InitState(14);
            Boot();
            var loop = GameLoop.Instance;
            PD.goldCount.Add(1000);
            // A full pond: nothing to buy.
            Assert.Equal(0, loop.buyableFishNum);
            MainScene.OpenPanel<UIHouse_V>();
            var house = GameBoot.Find<UIHouse_V>();
            Assert.Equal(0f, house.refFishSlider.maxValue);
            Assert.False(house.refBT_Buy.button.interactable);
            MainScene.ClosePanel<UIHouse_V>();

            // Room, but too little gold: the buy button is off and a click buys nothing.
            CatchFish(2);
            int room = loop.buyableFishNum;
            Assert.True(room > 0);
            // With no gold at all, a purchase of even one fish is unaffordable.
            PD.goldCount.Set(0);
            MainScene.OpenPanel<UIHouse_V>();
            Assert.False(house.refBT_Buy.button.interactable);
            // The click still reaches the handler (see Click), which must refuse on its own.
            Click(house.refBT_Buy);
            Assert.Equal(room, loop.buyableFishNum);
            Assert.Equal((HugeNum)0, PD.goldCount.value);
            // The command itself refuses too.
            new CMD_UIHOUSE_BUYFISH(1, Table<FishPondTable>().GetBuyFishCost(1, out _)).Execute();
            Assert.Equal(room, loop.buyableFishNum);
        }

        // ------------------------------------------------------------------ skins

        [Fact]
        public void BuysAndEquipsASkinInTheSkinPanel()
        {
            Boot();
            var skins = Table<SkinTable>();
            // A skin with no token and no unlock condition, which the boot fix marks as owned and
            // worn.
            var free = skins.infos.First(s => s.tokenType == TokenType.None && s.unlockType == UnLockType._0_NONE);
            var forGems = skins.infos.First(s => s.tokenType == TokenType.Gem && s.unlockType == UnLockType._0_NONE);
            // CMD_Skin_StatesFix at boot: the free skin is owned (and worn), the gem skin is for sale.
            Assert.Equal(SkinState._3_Own, PD.SkinStates.Get(free.id));
            Assert.Equal(free.id, PD.CurSkinID.value);
            Assert.Equal(SkinState._2_NotOwn, PD.SkinStates.Get(forGems.id));
            var brc = GameBoot.Find<BrivaRioController>();
            // The attack is measured before the purchase so that the skin's bonus shows as an
            // increase.
            var baseAtk = brc.CalATK();

            MainScene.OpenPanel<UISkin_V>();
            EngineHost.Step(1);
            // Exactly the price, so the balance must be zero after the purchase.
            PD.Gem.Add(forGems.cost);
            var item = SkinItem(forGems.id);
            Assert.True(item.btn_Buy.button.interactable);
            Click(item.btn_Buy);

            Assert.Equal(SkinState._3_Own, PD.SkinStates.Get(forGems.id));
            Assert.Equal(forGems.id, PD.CurSkinID.value);
            Assert.Equal(0, PD.Gem.value);
            Assert.True(item.btn_Equipmented.activeSelf);
            // The owned skin's bonus is on the boat.
            Assert.Equal(forGems.PropNum_1, GameBoot.Find<MgrBuff>().GetSkinBuff(forGems.propType_1), 3);
            Assert.True(brc.CalATK() > baseAtk);

            // The other owned skin can be worn again.
            var freeItem = SkinItem(free.id);
            Assert.True(freeItem.btn_Eauipment.gameObject.activeSelf);
            // The free skin is owned, so its equip button is shown and puts it back on.
            Click(freeItem.btn_Eauipment);
            Assert.Equal(free.id, PD.CurSkinID.value);
        }

        [Fact]
        public void SkinsNeedTheirPondLevelEnoughGemsAndOwnershipToBeWorn()
        {
            Boot();
            var skins = Table<SkinTable>();
            var forGems = skins.infos.First(s => s.tokenType == TokenType.Gem && s.unlockType == UnLockType._0_NONE);
            var locked = skins.infos.First(s => s.tokenType == TokenType.Gem && s.unlockType == UnLockType.Pond_Level);
            // A skin given through the system at its pond level and never bought.
            var system = skins.infos.First(s => s.tokenType == TokenType._0_System && s.unlockType == UnLockType.Pond_Level);
            MainScene.OpenPanel<UISkin_V>();
            EngineHost.Step(1);
            int worn = PD.CurSkinID.value;

            // Too few gems: the buy button is off, and the purchase is refused.
            PD.Gem.Add(forGems.cost - 1);
            Assert.False(SkinItem(forGems.id).btn_Buy.button.interactable);
            new CMD_SKIN_BuyCommand(forGems.id).Execute();
            Assert.Equal(SkinState._2_NotOwn, PD.SkinStates.Get(forGems.id));
            Assert.Equal(forGems.cost - 1, PD.Gem.value);

            // Not owned or locked: no equip button, so it cannot be worn.
            foreach (var id in new[] { forGems.id, locked.id })
            {
                var item = SkinItem(id);
                Assert.False(item.btn_Eauipment.gameObject.activeSelf);
                // The click reaches the listeners even though the button is hidden, and the worn
                // skin must not change.
                Click(item.btn_Eauipment);
                Assert.Equal(worn, PD.CurSkinID.value);
            }
            Assert.True(SkinItem(locked.id).btn_unLock.activeSelf);

            // Below its pond level a skin stays locked; at it, it is for sale (a system skin is given).
            PD.fishPondLevel.Set(locked.unlockNum - 1);
            Assert.Equal(SkinState._1_Lock, PD.SkinStates.Get(locked.id));
            PD.fishPondLevel.Set(locked.unlockNum);
            Assert.Equal(SkinState._2_NotOwn, PD.SkinStates.Get(locked.id));
            Assert.True(SkinItem(locked.id).btn_Buy.gameObject.activeSelf);
            // The system skin is already owned if its unlock level is no higher than the gem
            // skin's, and locked otherwise.
            Assert.Equal(system.unlockNum <= locked.unlockNum ? SkinState._3_Own : SkinState._1_Lock, PD.SkinStates.Get(system.id));
            PD.fishPondLevel.Set(system.unlockNum);
            Assert.Equal(SkinState._3_Own, PD.SkinStates.Get(system.id));
        }

        // ------------------------------------------------------------------ floating reward chests

        [Fact]
        public void TheBoatOpensASpawnedChestForItsReward()
        {
            Random.InitState(16);
            Boot();
            new CMD_GUIDE_Close().Execute();   // chests float only once the guide is over
            // With the boat at the sea's edge no chest floats beyond the radius it can reach.
            var boatT = GameBoot.Find<BoatCtr>().transform;
            var home = boatT.position;
            // Moves the boat far from the centre for 30 s so that any chest spawned then can be
            // checked against the reach radius.
            boatT.position = new Vector3(100f, home.y, 100f);
            GameBoot.Run(30f);
            float r = GameBoot.Find<MainScene>().fishMoveEnv.radius;
            // Distance is measured on the horizontal XZ plane from the origin, so height plays no
            // part.
            Assert.All(Object.FindObjectsOfType<TreasureView>(), c => Assert.True(new Vector2(c.transform.position.x, c.transform.position.z).magnitude <= r));
            boatT.position = home;
            var frTable = Table<FloatingRewardTable>();
            var buffs = GameBoot.Find<AdBuffManager>();
            TreasureView chest = null;
            // Gives a chest up to 30 one-second runs to appear after the boat is back home.
            for (int i = 0; i < 30 && chest == null; i++)
            {
                GameBoot.Run(1f);
                chest = Object.FindObjectsOfType<TreasureView>().FirstOrDefault();
            }
            Assert.NotNull(chest);
            var type = chest.treasureType;
            var info = frTable.GetByFRType(type);
            var boat = GameBoot.Find<BoatCtr>().GetComponent<Collider>();
            bool opened = false;
            // Counts only the death of this chest's own type, so another chest dying meanwhile
            // cannot end the loop.
            SignalHandler<FloatingRewardType> onDeath = t => opened |= t == type;
            GlobalEvent.OnFloatingRewardDeath.Add(onDeath);
            for (int i = 0; i < 56 * 20 && !opened; i++)
            {
                // Touches are sent only while the chest can be hit, and the loop is bounded so a
                // chest that never opens makes the test fail instead of hang.
                if (chest.treasureEntity.hittable) OnTriggerEnter(chest, boat);
                EngineHost.Step(1);
            }
            GlobalEvent.OnFloatingRewardDeath.Remove(onDeath);
            Assert.True(opened);
            EngineHost.Step(2);
            // The chest has been destroyed, and UnityEngine.Object's == treats a destroyed object
            // as null.
            Assert.True(chest == null);
            // The first chest of a type pays at once (no video); buffs last the normal duration.
            Assert.False(IsOpen<UIFloatingReward_V>());
            switch (type)
            {
                case FloatingRewardType.Gem:
                    Assert.Equal(frTable.randomGem, PD.Gem.value);
                    Assert.InRange(PD.Gem.value, (int)info.Parameter[0], (int)info.Parameter[1]);
                    break;
                case FloatingRewardType.Fish:
                    Assert.Equal(frTable.GetCurFishReward(false), PD.Boat_Fish.value);
                    break;
                default:
                    // Attack maps to FR_ATK, Range to FR_RANGE, and every other buff type to
                    // FR_MoveSPEED.
                    var cd = type == FloatingRewardType.Attack ? CDTimerType.FR_ATK : type == FloatingRewardType.Range ? CDTimerType.FR_RANGE : CDTimerType.FR_MoveSPEED;
                    // Up to half a second may have run off since the chest opened.
                    Assert.InRange(buffs.GetBuff(cd), info.normalDuration - 0.5f, info.normalDuration);
                    break;
            }
        }

        [Fact]
        public void EveryAdTimesChestOpensTheRewardPanelAndPausesTheBuffs()
        {
            Boot();
            var info = Table<FloatingRewardTable>().GetByFRType(FloatingRewardType.Attack);
            var buffs = GameBoot.Find<AdBuffManager>();
            var mgrBuff = GameBoot.Find<MgrBuff>();
            float atk0 = mgrBuff.GetATKBuff();
            // Deaths are emitted without real chests; each of the adTimes − 1 paid ones adds
            // normalDuration, so with adTimes 3 and normalDuration 30 the timer reads 60 s.
            for (int i = 1; i < info.adTimes; i++) GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Attack);
            float t = buffs.GetBuff(CDTimerType.FR_ATK);
            Assert.InRange(t, (info.adTimes - 1) * info.normalDuration - 0.1f, (info.adTimes - 1) * info.normalDuration);
            // The attack bonus rises by Parameter[0] once, however many chests stacked the timer.
            Assert.Equal(atk0 + info.Parameter[0], mgrBuff.GetATKBuff(), 3);
            Assert.False(IsOpen<UIFloatingReward_V>());

            GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Attack);
            Assert.True(IsOpen<UIFloatingReward_V>());
            EngineHost.Step(56);
            // The panel is open, so the timer must not have run at all while time passed.
            Assert.Equal(t, buffs.GetBuff(CDTimerType.FR_ATK));

            WatchAd(GameBoot.Find<UIFloatingReward_V>().refBT_Active);
            Assert.False(IsOpen<UIFloatingReward_V>());
            // The video adds adDuration on top of the paused time.
            Assert.Equal(t + info.adDuration, buffs.GetBuff(CDTimerType.FR_ATK), 3);
            EngineHost.Step(56);
            // Once the panel closes, the timer counts down again.
            Assert.True(buffs.GetBuff(CDTimerType.FR_ATK) < t + info.adDuration);

            // The next chests of that type pay at once again; the close button pays the plain reward.
            for (int i = 0; i < info.adTimes; i++) GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Gem);
            Assert.True(IsOpen<UIFloatingReward_V>());
            EngineHost.Step(1);
            int gems = PD.Gem.value;
            Click(GameBoot.Find<UIFloatingReward_V>().refBT_Close);
            Assert.False(IsOpen<UIFloatingReward_V>());
            // The close button pays the plain randomGem amount, not an ad bonus.
            Assert.Equal(gems + Table<FloatingRewardTable>().randomGem, PD.Gem.value);
        }

        // ------------------------------------------------------------------ ad buffs

        [Fact]
        public void TheDoubleButtonBuysAFactoryBuffWithARewardedVideo()
        {
            Boot();
            var buffs = GameBoot.Find<AdBuffManager>();
            var general = DataManager.Instance.GetGeneral();
            var btn = Object.FindObjectsOfType<ADDoubleBtn>().First(b => b._timerType == CDTimerType.AD_FC);
            Click(btn);
            Assert.True(IsOpen<UICommonBuff_V>());
            var view = GameBoot.Find<UICommonBuff_V>();
            // The panel shows the gem bonus with a leading plus sign.
            Assert.Equal($"+{general.fishAdGem}", view.refGemNum.text);

            Click(view.refGet);
            // Time.timeScale is zero while the video plays and is back at one after it ends.
            Assert.Equal(0f, Time.timeScale);          // the game pauses while the video plays
            EngineHost.Step(60);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(IsOpen<UICommonBuff_V>());
            // A freshly bought factory buff lasts 300 s, less the little time that has passed.
            Assert.InRange(buffs.GetBuff(CDTimerType.AD_FC), 299f, 300f);
            // The remaining time is also stored in the player data, so it is the same value that
            // gets saved.
            Assert.Equal(buffs.GetBuff(CDTimerType.AD_FC), PD.ADBUFF_Timer.Get(CDTimerType.AD_FC));
            GameBoot.Run(2.1f);
            // The gem bonus arrives only after some run time, not at the moment the video ends.
            Assert.Equal(general.fishAdGem, PD.Gem.value);
        }

        [Fact]
        public void AnAdBuffIsCappedAtAnHourAndExpiresAfterItsTime()
        {
            Boot();
            var buffs = GameBoot.Find<AdBuffManager>();
            var btn = Object.FindObjectsOfType<ADDoubleBtn>().First(b => b._timerType == CDTimerType.AD_WS);
            for (int i = 0; i < 13; i++)
            {
                Click(btn);
                WatchAd(GameBoot.Find<UICommonBuff_V>().refGet);
            }
            // Thirteen purchases end exactly at the 3600 s cap, with no overflow past it.
            Assert.Equal(3600f, buffs.GetBuff(CDTimerType.AD_WS));

            float last = -1f;
            // Keeps the last AD_WS value broadcast, so the final check shows that expiry was
            // signalled with zero.
            SignalHandler<CDTimerType, float> onBuff = (t, v) => { if (t == CDTimerType.AD_WS) last = v; };
            GlobalEvent.AdDoubleBuff.Add(onBuff);
            // The hundredfold time scale is split into two halves, so the buff can be checked
            // partway; the 10 extra steps make sure it has run out.
            Time.timeScale = 100f;
            EngineHost.Step(56 * 3600 / 100 / 2);
            Assert.InRange(buffs.GetBuff(CDTimerType.AD_WS), 1f, 3599f);
            EngineHost.Step(56 * 3600 / 100 / 2 + 10);
            // The time scale is put back before the asserts, so a failing check cannot leave the
            // game sped up for later tests.
            Time.timeScale = 1f;
            GlobalEvent.AdDoubleBuff.Remove(onBuff);
            Assert.Equal(0f, buffs.GetBuff(CDTimerType.AD_WS));
            Assert.False(buffs.CheckBuff(CDTimerType.AD_WS));
            Assert.Equal(0f, PD.ADBUFF_Timer.Get(CDTimerType.AD_WS));
            Assert.Equal(0f, last);
        }
    }
}
