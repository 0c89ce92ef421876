/*
 * Tests for workshop, freighter and boat-weapon progression and for the freighter's sales, each
 * run against a game started by GameBoot.Boot. Each test sets gold, stock or levels straight on
 * PlayerData, then acts as a player would: it sends trigger messages for a zone, clicks panel
 * buttons or runs game time. Every scene action is followed by EngineHost.Step or GameBoot.Run, so
 * handlers and UI refresh before the asserts read them. Prices are read from the CSV tables just
 * before each purchase, and the expected gold is the start amount minus their sum.
 */
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.UI;
using DORLABEX.Util;
using FishIdle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Workshop unlock / upgrade / advance, the freighter's route and sale, the freighter's and the
    /// boat weapon's upgrades, each driven from the building zone, the panel buttons or the freighter's own route.</summary>
    public class UpgradeAndSaleTests
    {
        // SaleProcess pays a fixed price for each unit the freighter carries.
        private static readonly HugeNum SalePrice = new HugeNum(10);

        /// <summary>
        /// Shorthand for GameBoot's player data. Every state assert reads gold, levels, stages and
        /// stock through it.
        /// </summary>
        private static PlayerData PD => GameBoot.PD;
        /// <summary>
        /// Gets a CSV-backed table asset by type from the DataManager singleton's system box.
        /// </summary>
        private static T Table<T>() where T : ScriptableObject => MBSingleton<DataManager>.Instance._sysBox.totalCsvTablesSo.GetTable<T>();

        // The engine sends the trigger messages to the zone when the walking player's collider enters, stays and leaves.
        private static void Send(Component zone, string message, Collider other) => GameBoot.Trigger(zone, message, other);

        /// <summary>
        /// Looks up the player's collider on every use, so each test uses the instance from its own
        /// boot.
        /// </summary>
        private static Collider Player => GameBoot.Find<PlayerCtr>().GetComponent<Collider>();

        /// <summary>
        /// Sends enter and then stay, in the order the engine would deliver them, then steps one
        /// frame so the zone's panel or lock tip is updated before the caller asserts.
        /// </summary>
        private static void EnterZone(Building_Type type)
        {
            Send(UITrigger.uiTriggerDic[type], "OnTriggerEnter", Player);
            Send(UITrigger.uiTriggerDic[type], "OnTriggerStay", Player);
            EngineHost.Step(1);
        }

        /// <summary>
        /// Sends only the exit message, then steps a frame so the panel and tip have closed before
        /// the caller checks them.
        /// </summary>
        private static void LeaveZone(Building_Type type)
        {
            Send(UITrigger.uiTriggerDic[type], "OnTriggerExit", Player);
            EngineHost.Step(1);
        }

        /// <summary>
        /// Invoking onClick calls the listeners whether or not the button is interactable, so the
        /// click handler's own checks decide what happens.
        /// </summary>
        private static void Click(UIButtonProxy proxy) { proxy.button.onClick.Invoke(); EngineHost.Step(1); }
        /// <summary>
        /// An UpgradeBtn is clicked through its UIBtn proxy.
        /// </summary>
        private static void Click(UpgradeBtn btn) => Click(btn.UIBtn);

        /// <summary>
        /// Searches inactive objects too, since a tip can be hidden. It returns null when no tip
        /// has this wsid, and callers that dereference the result would then throw.
        /// </summary>
        private static WSLockTip LockTip(int wsid)
        {
            foreach (var tip in Object.FindObjectsOfType<WSLockTip>(true)) if (tip.wsid == wsid) return tip;
            return null;
        }

        /// <summary>
        /// Counts a tip as shown when its listener child is active on its own, not in the
        /// hierarchy.
        /// </summary>
        private static bool LockTipShown(int wsid) => LockTip(wsid).GetComponentInChildren<WSLockTipTriggerLisenter>(true).gameObject.activeSelf;

        /// <summary>
        /// Clicks the tip's UpgradeBtn through its raw btn, unlike the proxy path that Click uses.
        /// </summary>
        private static void ClickLockTip(int wsid) { LockTip(wsid).GetComponentInChildren<UpgradeBtn>(true).btn.onClick.Invoke(); EngineHost.Step(1); }

        /// <summary>
        /// Enters the zone and asserts that a view of type T exists and is active, so the tests
        /// that use it fail early when the panel did not open.
        /// </summary>
        private static T OpenView<T>(Building_Type zone) where T : Component
        {
            EnterZone(zone);
            var view = GameBoot.Find<T>();
            Assert.True(view != null && view.gameObject.activeSelf, typeof(T).Name + " is open");
            return view;
        }

        // ------------------------------------------------------------------ one test per job

        [Fact]
        public void WorkshopZoneUnlocksUpgradesAndAdvancesTheWorkshop()
        {
            GameBoot.Boot();
            var table = Table<WorkShopTable>();
            // This amount covers the unlock, every upgrade and the advance made below.
            HugeNum start = 100000;
            PD.goldCount.Set(start);

            EnterZone(Building_Type.WorkShop1);
            Assert.True(LockTipShown(1));
            // The unlock price is added to the running total before the click changes the
            // workshop's state.
            HugeNum spent = table.GetUnlockCost(1);
            ClickLockTip(1);
            Assert.Equal(WSState.UnLock_Upgrade, PD.WS_States.Get(1));
            var view = GameBoot.Find<UIWorkShop_V>();
            Assert.True(view.gameObject.activeSelf);
            Assert.EndsWith("Lv1", view.refWSInfoUpgrade.nameAndLv.text);   // the product's name with its level

            // The loop runs maxLevel - 1 times and takes the level from 1 to maxLevel. For
            // example, a maxLevel of 5 means four upgrades. Each cost is read before its click,
            // because GetCost(1) depends on the current level.
            int maxLevel = table.GetCurProductInfo(1).maxLevel;
            for (int i = 1; i < maxLevel; i++)
            {
                spent += table.GetCost(1);
                Click(view.refBT_Grade);
                Assert.Equal(i + 1, PD.WS_Level.Get(1));
            }
            // At the top level the workshop switches to advancing: the Advance button replaces the
            // Grade button.
            Assert.Equal(WSState.Unlock_Advance, PD.WS_States.Get(1));
            Assert.True(view.refBT_Advance.gameObject.activeSelf);
            Assert.False(view.refBT_Grade.gameObject.activeSelf);

            // The advance price is GetCost(1) read at the top level.
            spent += table.GetCost(1);
            Click(view.refBT_Advance);
            // Advancing moves the stage to 2, resets the level to 1 and returns the workshop to
            // upgrading.
            Assert.Equal(2, PD.WS_Stage.Get(1));
            Assert.Equal(1, PD.WS_Level.Get(1));
            Assert.Equal(WSState.UnLock_Upgrade, PD.WS_States.Get(1));
            Assert.True(view.refBT_Grade.gameObject.activeSelf);
            // Gold is the start amount minus the unlock, each upgrade and the advance.
            Assert.Equal(start - spent, PD.goldCount.value);

            LeaveZone(Building_Type.WorkShop1);
            Assert.False(view.gameObject.activeSelf);
            Assert.False(LockTipShown(1));
        }

        [Fact]
        public void FreighterLoadsTheFactoryGoodsAndSellsThemForGold()
        {
            GameBoot.Boot();
            // A time scale of 8 shortens the route so that a sale lands within RunToFirstSale's
            // time limit.
            Time.timeScale = 8f;
            HugeNum stock = 6;
            PD.FC_FishMaterial.Set(stock);
            var income = RunToFirstSale();
            // 6 units at 10 give 60. Gold is compared with that income alone, so the test expects
            // the boot to leave no gold. The factory stock must be emptied by the load.
            Assert.Equal(stock * SalePrice, income);
            Assert.Equal(stock * SalePrice, PD.goldCount.value);
            Assert.True(PD.FC_FishMaterial.value.IsZero());
        }

        [Fact]
        public void FreighterPanelUpgradesAndAdvancesTheFreighter()
        {
            GameBoot.Boot();
            var table = Table<FreighterTable>();
            HugeNum start = 100000, spent = 0;
            PD.goldCount.Set(start);
            var view = OpenView<UIFreighter_V>(Building_Type.FreighterStation);
            Assert.Contains(table.GetNextWareHouse().ToString(), view.refInfo.text);   // the hold now → next

            // The loop runs up to the current stage's last level, one upgrade per level after the
            // first.
            int levels = table.GetCurInfo()._levels.Count;
            for (int i = 1; i < levels; i++)
            {
                spent += table.GetCurCost();
                Click(view.refBT_Grade);
                Assert.Equal(i + 1, PD.FreighterLevel.value);
            }
            // At the last level the Forward button replaces the Grade button.
            Assert.True(view.refBT_Forward.gameObject.activeSelf);
            Assert.False(view.refBT_Grade.gameObject.activeSelf);

            // Advancing costs GetCurCost at the last level.
            spent += table.GetCurCost();
            Click(view.refBT_Forward);
            Assert.Equal(2, PD.FreighterStage.value);
            Assert.Equal(1, PD.FreighterLevel.value);
            Assert.True(view.refBT_Grade.gameObject.activeSelf);
            Assert.Equal(start - spent, PD.goldCount.value);
            // The freighter at sea carries what the new ship holds.
            Assert.Equal(table.GetCurWareHouse(), BoatMoveBehaviour.current._loadCapacity);
        }

        [Fact]
        public void BoatWeaponPanelUpgradesAndSwitchesToTheNextWeapon()
        {
            GameBoot.Boot();
            var table = Table<BoatWeaponTable>();
            HugeNum start = 100000, spent = 0;
            PD.goldCount.Set(start);
            var view = OpenView<UIBoatWeapon_V>(Building_Type.BoatWeapon);
            // Attack and hold now → next.
            Assert.Contains(table.GetCurInfo().GetAtk(2).ToString(), view.refUIBoatWeaponInfo_1.AtkInfo.text);
            Assert.Contains(table.GetCurInfo().GetWareHouse(2).ToString(), view.refUIBoatWeaponInfo_1.WareHouseInfo.text);

            int maxLevel = table.GetCurInfo().maxLevel;
            for (int i = 1; i < maxLevel; i++)
            {
                spent += table.GetCost();
                Click(view.refBT_Grade);
                Assert.Equal(i + 1, PD.BoatWeaponLevel.value);
            }
            Assert.True(view.refBT_Forward.gameObject.activeSelf);
            Assert.False(view.refBT_Grade.gameObject.activeSelf);

            // No cost is added to spent for this click, so switching to the next weapon is
            // expected to leave gold unchanged.
            Click(view.refBT_Forward);
            Assert.Equal(2, PD.BoatWeaponID.value);
            Assert.Equal(1, PD.BoatWeaponLevel.value);
            Assert.Equal(start - spent, PD.goldCount.value);
            // The boat now carries the second weapon's model, and only that one.
            var art = GameBoot.Find<BoatCtr>().boatArtTrans;
            // Only one model may hang under the art transform, so the first weapon's model must
            // have been removed.
            Assert.Equal(1, art.childCount);
            // StartsWith allows for the suffix Unity adds to the names of instantiated copies.
            Assert.StartsWith(table.GetInfoByID(2).Boat_3D.name, art.GetChild(0).name);
            // Its Range grows the weapon (from the first weapon's size, 1) over the grow tween.
            GameBoot.Run(1.1f);
            // The scale is compared to three decimal places after 1.1 s, which leaves time for the
            // grow tween to finish.
            Assert.Equal(1f + table.GetInfoByID(2).Range, GameBoot.Find<BoatWeaponSizeCtr>().transform.localScale.x, 3);

            Click(view.refBT_Close);
            Assert.False(view.gameObject.activeSelf);
        }

        // ------------------------------------------------------------------ rules

        [Fact]
        public void TheNextWeaponsBiggerHoldFreesAFullBoat()
        {
            GameBoot.Boot();
            var table = Table<BoatWeaponTable>();
            var brivaRio = GameBoot.Find<BrivaRioController>();
            // Setting the level to the maximum shows Forward. Filling the hold up to the current
            // maximum marks the boat full, which blocks the weapon.
            PD.BoatWeaponLevel.Set(table.GetCurInfo().maxLevel);
            PD.Boat_Fish.Set(table.GetCurMaxWareHouse());
            Assert.True(brivaRio.IsCapacityFull.value);
            Assert.False(brivaRio.WeaponAble.value);

            Click(OpenView<UIBoatWeapon_V>(Building_Type.BoatWeapon).refBT_Forward);
            // The next weapon's hold is larger than the fish carried, so the full flag and the
            // weapon block both clear.
            Assert.True(table.GetCurMaxWareHouse() > PD.Boat_Fish.value);
            Assert.False(brivaRio.IsCapacityFull.value);
            Assert.True(brivaRio.WeaponAble.value);
        }

        private static HugeNum RunToFirstSale()
        {
            HugeNum income = HugeNum.zero;
            // Only the first sale is kept. Later sales while time runs do not change the value.
            SignalHandler<HugeNum> onSale = v => { if (income.IsZero()) income = v; };
            GlobalEvent.onCargoBoatSaleComplete.Add(onSale);
            try
            {
                // At most 60 runs of 0.5 s, stopping as soon as a sale is seen. The caller's time
                // scale decides how far the route gets.
                for (int i = 0; i < 60 && income.IsZero(); i++) GameBoot.Run(0.5f);
            }
            finally { GlobalEvent.onCargoBoatSaleComplete.Remove(onSale); }
            // Fails when no sale arrived within the limit.
            Assert.False(income.IsZero(), "the freighter sold a load");
            return income;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FreighterSellsNoMoreThanItsHoldAndLeavesTheRest(bool fromWorkshop)
        {
            GameBoot.Boot();
            Time.timeScale = 8f;
            // Stock is the hold plus 7. For example, a hold of 20 gives 27 units: 20 are sold for
            // 200 and 7 stay behind.
            HugeNum capacity = Table<FreighterTable>().GetCurWareHouse(), extra = 7;
            if (fromWorkshop)
            {
                // An open workshop is a stop of the route too: the freighter loads its products there.
                new CMD_WS_Ulock(1).ExecuteForce();
                PD.WS_Product.Set(1, capacity + extra);
            }
            else PD.FC_FishMaterial.Set(capacity + extra);

            var income = RunToFirstSale();
            Assert.Equal(capacity * SalePrice, income);
            Assert.Equal(extra, fromWorkshop ? PD.WS_Product.Get(1) : PD.FC_FishMaterial.value);
        }

        /// <summary>
        /// Six cases, matched by the switch below. Its default branch handles WeaponUpgrade.
        /// </summary>
        public static TheoryData<string> Upgrades => new TheoryData<string>
            { "WorkshopUnlock", "WorkshopUpgrade", "WorkshopAdvance", "FreighterUpgrade", "FreighterAdvance", "WeaponUpgrade" };

        [Theory]
        [MemberData(nameof(Upgrades))]
        public void TooLittleGoldRefusesAndTakesNothing(string what)
        {
            GameBoot.Boot();
            var ws = Table<WorkShopTable>();
            var freighter = Table<FreighterTable>();
            HugeNum cost;
            UpgradeBtn button;
            System.Action command;
            // Each branch sets up the state, reads the price of the action, and picks the matching
            // button and command.
            switch (what)
            {
                case "WorkshopUnlock":
                    cost = ws.GetUnlockCost(1);
                    EnterZone(Building_Type.WorkShop1);
                    button = LockTip(1).GetComponentInChildren<UpgradeBtn>();
                    command = () => new CMD_WS_Ulock(1).Execute();
                    break;
                case "WorkshopUpgrade":
                case "WorkshopAdvance":
                    new CMD_WS_Ulock(1).ExecuteForce();
                    bool advance = what == "WorkshopAdvance";
                    if (advance)
                    {
                        // The level and the state are set directly so that the workshop sits ready
                        // to advance. GetCost(1) below is then the advance price.
                        PD.WS_Level.Set(1, ws.GetCurProductInfo(1).maxLevel);
                        PD.WS_States.Set(1, WSState.Unlock_Advance);
                    }
                    cost = ws.GetCost(1);
                    PD.goldCount.Set(cost - 1);
                    EnterZone(Building_Type.WorkShop1);
                    var wsView = GameBoot.Find<UIWorkShop_V>();
                    button = advance ? wsView.refBT_Advance : wsView.refBT_Grade;
                    command = advance ? (System.Action)(() => new CMD_WS_Advance(1).Execute()) : () => new CMD_WS_Upgrade(1).Execute();
                    break;
                case "FreighterUpgrade":
                case "FreighterAdvance":
                    bool forward = what == "FreighterAdvance";
                    // A level equal to the stage's level count puts the freighter at its last
                    // level, so Forward applies.
                    if (forward) PD.FreighterLevel.Set(freighter.GetCurInfo()._levels.Count);
                    cost = freighter.GetCurCost();
                    PD.goldCount.Set(cost - 1);
                    var fView = OpenView<UIFreighter_V>(Building_Type.FreighterStation);
                    button = forward ? fView.refBT_Forward : fView.refBT_Grade;
                    command = forward ? (System.Action)(() => new CMD_Freighter_ForwanAdvance().Execute()) : () => new CMD_Freighter_UpGrade().Execute();
                    break;
                default:
                    cost = Table<BoatWeaponTable>().GetCost();
                    PD.goldCount.Set(cost - 1);
                    button = OpenView<UIBoatWeapon_V>(Building_Type.BoatWeapon).refBT_Grade;
                    command = () => new CMD_BW_Upgrade().Execute();
                    break;
            }
            // Gold is set once more here for every branch, including the unlock branch that sets
            // none itself, leaving exactly one unit short of the price.
            PD.goldCount.Set(cost - 1);
            // Running briefly lets the panels refresh their buttons' interactable state for this
            // gold.
            GameBoot.Run(0.2f);
            // A snapshot of every workshop, freighter and weapon progress value, so any change
            // made by either refused attempt shows as a mismatch.
            string State() => $"ws {PD.WS_States.Get(1)} {PD.WS_Stage.Get(1)}/{PD.WS_Level.Get(1)} freighter {PD.FreighterStage.value}/{PD.FreighterLevel.value} weapon {PD.BoatWeaponID.value}/{PD.BoatWeaponLevel.value}";
            var before = State();

            // The button shows it cannot be afforded; a touch on it and the command itself both refuse.
            Assert.True(button.gameObject.activeInHierarchy);
            Assert.False(button.btn.interactable);
            // A click is forced even though the button is not interactable, and the command is
            // called directly as well. Both must refuse on their own checks.
            button.btn.onClick.Invoke();
            EngineHost.Step(1);
            command();
            Assert.Equal(before, State());
            // Gold stays one short of the price, so nothing was charged.
            Assert.Equal(cost - 1, PD.goldCount.value);
        }

        [Theory]
        [InlineData("Workshop")]
        [InlineData("Freighter")]
        [InlineData("Weapon")]
        public void TheLastUpgradeShowsMaxAndNothingMoreIsSold(string what)
        {
            GameBoot.Boot();
            HugeNum start = 100000;
            HugeNum cost;
            Component max;
            System.Func<string> state;
            System.Action commands;
            switch (what)
            {
                case "Workshop":
                    var ws = Table<WorkShopTable>();
                    new CMD_WS_Ulock(1).ExecuteForce();
                    PD.goldCount.Set(start);
                    // The stage is set to the last product stage and the level to one below its
                    // maximum, so a single upgrade reaches the top.
                    PD.WS_Stage.Set(1, ws.GetInfoByID(1).productInfos.Length);
                    PD.WS_Level.Set(1, ws.GetCurProductInfo(1).maxLevel - 1);
                    cost = ws.GetCost(1);
                    EnterZone(Building_Type.WorkShop1);
                    var wsView = GameBoot.Find<UIWorkShop_V>();
                    Click(wsView.refBT_Grade);
                    // The top of the last stage gives the Max state, with neither Grade nor
                    // Advance shown.
                    Assert.Equal(WSState.Unlock_Max, PD.WS_States.Get(1));
                    Assert.False(wsView.refBT_Grade.gameObject.activeSelf);
                    Assert.False(wsView.refBT_Advance.gameObject.activeSelf);
                    max = wsView.refBT_Max;
                    state = () => $"{PD.WS_States.Get(1)} {PD.WS_Stage.Get(1)}/{PD.WS_Level.Get(1)}";
                    commands = () => { new CMD_WS_Upgrade(1).Execute(); new CMD_WS_Advance(1).Execute(); };
                    break;
                case "Freighter":
                    var freighter = Table<FreighterTable>();
                    PD.goldCount.Set(start);
                    // GetInfoLen sets the last stage, and the level one below the last, so one
                    // upgrade reaches the top.
                    PD.FreighterStage.Set(freighter.GetInfoLen());
                    PD.FreighterLevel.Set(freighter.GetCurInfo()._levels.Count - 1);
                    cost = freighter.GetCurCost();
                    var fView = OpenView<UIFreighter_V>(Building_Type.FreighterStation);
                    Click(fView.refBT_Grade);
                    Assert.False(fView.refBT_Grade.gameObject.activeSelf);
                    Assert.False(fView.refBT_Forward.gameObject.activeSelf);
                    max = fView.refBT_Max;
                    state = () => $"{PD.FreighterStage.value}/{PD.FreighterLevel.value}";
                    commands = () => { new CMD_Freighter_UpGrade().Execute(); new CMD_Freighter_ForwanAdvance().Execute(); };
                    break;
                default:
                    var weapon = Table<BoatWeaponTable>();
                    PD.goldCount.Set(start);
                    // The last weapon id and one level below its maximum, so one upgrade reaches
                    // the top.
                    PD.BoatWeaponID.Set(weapon.GetInfoLen());
                    PD.BoatWeaponLevel.Set(weapon.GetCurInfo().maxLevel - 1);
                    cost = weapon.GetCost();
                    var wView = OpenView<UIBoatWeapon_V>(Building_Type.BoatWeapon);
                    Click(wView.refBT_Grade);
                    Assert.False(wView.refBT_Grade.gameObject.activeSelf);
                    Assert.False(wView.refBT_Forward.gameObject.activeSelf);
                    max = wView.refBT_max;
                    state = () => $"{PD.BoatWeaponID.value}/{PD.BoatWeaponLevel.value}";
                    commands = () => { new CMD_BW_Upgrade().Execute(); new CMD_BW_Forward().Execute(); };
                    break;
            }
            // The Max marker replaces the buttons, and only the final upgrade's price has been
            // charged.
            Assert.True(max.gameObject.activeSelf);
            Assert.Equal(start - cost, PD.goldCount.value);

            // Past the top every upgrade and advance command refuses.
            var top = state();
            // Both the upgrade and the advance command are tried at the top. Neither may change
            // the progress or the gold.
            commands();
            Assert.Equal(top, state());
            Assert.Equal(start - cost, PD.goldCount.value);
        }

        [Fact]
        public void WorkshopsUnlockOnlyInTurnAndALockedOneOffersNoUpgrade()
        {
            GameBoot.Boot();
            var table = Table<WorkShopTable>();
            HugeNum start = 100000;
            PD.goldCount.Set(start);

            // Workshop 2 is only planned: its zone shows neither the panel nor the lock tip, and it cannot be unlocked.
            Assert.Equal(WSState.Plan, PD.WS_States.Get(2));
            EnterZone(Building_Type.WorkShop2);
            Assert.False(LockTipShown(2));
            var view = GameBoot.Find<UIWorkShop_V>();
            // The panel may not exist at all, so a missing view also counts as not shown.
            Assert.True(view == null || !view.gameObject.activeSelf);
            // An unlock attempt on a planned workshop changes nothing and costs nothing.
            new CMD_WS_Ulock(2).Execute();
            Assert.Equal(WSState.Plan, PD.WS_States.Get(2));
            Assert.Equal(start, PD.goldCount.value);
            LeaveZone(Building_Type.WorkShop2);

            // The panel of the locked workshop 1 offers unlocking, not an upgrade: its button unlocks at the unlock price.
            MainScene.OpenUI<UIWorkShop_V, int>("ws_id", 1);
            view = GameBoot.Find<UIWorkShop_V>();
            Assert.True(view.refPanel_Lock.gameObject.activeSelf);
            // In the locked state the Grade button performs the unlock and charges the unlock
            // price, not an upgrade price.
            Click(view.refBT_Grade);
            Assert.Equal(WSState.UnLock_Upgrade, PD.WS_States.Get(1));
            Assert.Equal(1, PD.WS_Level.Get(1));
            Assert.Equal(start - table.GetUnlockCost(1), PD.goldCount.value);
            // The first unlock also sets the UAVUnlcok flag.
            Assert.True(PD.UAVUnlcok.value);
            MainScene.ClosePanel<UIWorkShop_V>();

            // Unlocking workshop 1 makes 2 unlockable and plans 3; unlocking 2 makes 3 unlockable.
            Assert.Equal(WSState.Lock, PD.WS_States.Get(2));
            Assert.Equal(WSState.Plan, PD.WS_States.Get(3));
            EnterZone(Building_Type.WorkShop2);
            Assert.True(LockTipShown(2));
            ClickLockTip(2);
            Assert.Equal(WSState.UnLock_Upgrade, PD.WS_States.Get(2));
            Assert.Equal(WSState.Lock, PD.WS_States.Get(3));
            // Gold is now the start amount less the unlock prices of workshops 1 and 2.
            Assert.Equal(start - table.GetUnlockCost(1) - table.GetUnlockCost(2), PD.goldCount.value);
        }
    }
}
