using DORLABEX.Math;
using DORLABEX.UI;
using DORLABEX.Util;
using FishIdle;
using Xunit;

namespace Game.Tests
{
    /// <summary>Unloading the catch, factory work and upgrade, the drone, workshop production.</summary>
    public class ProductionTests
    {
        private static FactoryTable FcTable => DataManager.Instance.GetTable<FactoryTable>();
        private static WorkShopTable WsTable => DataManager.Instance.GetTable<WorkShopTable>();

        /// <summary>Boots and parks the freighter, which would otherwise carry factory material and workshop
        /// products away while a test counts them.</summary>
        private static PlayerData Boot()
        {
            GameBoot.Boot();
            GameBoot.Find<BoatMoveBehaviour>().gameObject.SetActive(false);
            return GameBoot.PD;
        }

        /// <summary>Everything the unloaded fish can have become: factory fish and material, drone cargo,
        /// workshop material and products.</summary>
        private static HugeNum ShoreTotal(PlayerData pd)
        {
            HugeNum sum = pd.FC_Fish.value + pd.FC_FishMaterial.value + pd.FC_Bot_FishMaterial.value;
            for (int i = 0; i <= 3; i++) sum += pd.WS_FishMat.Get(i) + pd.WS_Product.Get(i);
            return sum;
        }

        private static string Str(HugeNum n) => n.ToString();

        /// <summary>The factory's icon goes out of view and back (the engine's messages): the boat unloads at the dock,
        /// once the guide lets it and the icons' hold of 5 s from the start is over.</summary>
        private static void SeeTheFactory()
        {
            var icon = GameBoot.Find<BuildingIconTrigger>();
            GameBoot.Trigger(icon, "OnBecameInvisible");
            GameBoot.Trigger(icon, "OnBecameVisible");
        }

        // ---- Unload the catch at the dock ----

        [Fact]
        public void UnloadingMovesTheBoatsFishToTheFactory()
        {
            var pd = Boot();
            new CMD_GUIDE_Close().Execute();   // the guide holds the unload back until its step 2
            GameBoot.Run(5f);
            pd.Boat_Fish.Set(new HugeNum(35));
            int completed = 0;
            DORLABEX.EventDispacher.SignalHandler onDone = () => completed++;
            GlobalEvent.fishUnloadCompleted.Add(onDone);
            try
            {
                SeeTheFactory();
                GameBoot.Run(3f);
            }
            finally { GlobalEvent.fishUnloadCompleted.Remove(onDone); }

            Assert.True(pd.Boat_Fish.value.IsZero());
            Assert.Equal(0, pd.Boat_FishDic.TotalValue());
            Assert.Equal(1, completed);
            Assert.Equal("35", Str(pd.FC_Fish.value + pd.FC_FishMaterial.value));
        }

        [Fact]
        public void UnloadingRunsOnceAtATimeAndAnEmptyBoatDoesNotBlockTheNext()
        {
            var pd = Boot();
            new CMD_GUIDE_Close().Execute();
            GameBoot.Run(5f);
            int completed = 0;
            DORLABEX.EventDispacher.SignalHandler onDone = () => completed++;
            GlobalEvent.fishUnloadCompleted.Add(onDone);
            try
            {
                // An empty boat: nothing to unload, nothing completed.
                SeeTheFactory();
                GameBoot.Run(0.5f);
                Assert.Equal(0, completed);
                Assert.True(pd.FC_Fish.value.IsZero());

                // The next catch still unloads, and a second push while it runs starts no second unload.
                pd.Boat_Fish.Set(new HugeNum(40));
                SeeTheFactory();
                GameBoot.Run(0.1f);
                SeeTheFactory();
                GameBoot.Run(3f);
            }
            finally { GlobalEvent.fishUnloadCompleted.Remove(onDone); }

            Assert.Equal(1, completed);
            Assert.True(pd.Boat_Fish.value.IsZero());
            Assert.Equal("40", Str(pd.FC_Fish.value + pd.FC_FishMaterial.value));
        }

        // ---- Factory work ----

        [Fact]
        public void TheFactoryTurnsFishIntoMaterialEachCycle()
        {
            var pd = Boot();
            var ctr = GameBoot.Find<FactoryWorkCtr>();
            Assert.Equal(FCStateId.NoFish, ctr.curStateId);

            pd.FC_Fish.Set(new HugeNum(20));
            Assert.Equal(FCStateId.Work, ctr.curStateId);
            GameBoot.Run(FcTable.GetCD() + 0.2f);

            HugeNum once = FcTable.GetOnceProduce();
            Assert.Equal(Str(once), Str(pd.FC_FishMaterial.value));
            Assert.Equal(Str(new HugeNum(20) - once), Str(pd.FC_Fish.value));
        }

        [Fact]
        public void TheFactoryIdlesWithoutFishAndMovesOnlyTheLastFewFish()
        {
            var pd = Boot();
            var ctr = GameBoot.Find<FactoryWorkCtr>();
            HugeNum once = FcTable.GetOnceProduce();
            float cd = FcTable.GetCD();

            // No fish: no work however long it waits.
            GameBoot.Run(cd * 2 + 0.2f);
            Assert.Equal(FCStateId.NoFish, ctr.curStateId);
            Assert.True(pd.FC_FishMaterial.value.IsZero());

            // Fewer fish than a batch: they are all moved, and the factory falls idle again.
            HugeNum few = once - HugeNum.one;
            pd.FC_Fish.Set(few);
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(Str(few), Str(pd.FC_FishMaterial.value));
            Assert.True(pd.FC_Fish.value.IsZero());
            Assert.Equal(FCStateId.NoFish, ctr.curStateId);
        }

        [Fact]
        public void TheFactoryStopsWhileItsMaterialStoreIsFullAndResumesWhenItEmpties()
        {
            var pd = Boot();
            var ctr = GameBoot.Find<FactoryWorkCtr>();
            HugeNum once = FcTable.GetOnceProduce();
            HugeNum max = FcTable.GetCurInfo().logMax;
            float cd = FcTable.GetCD();

            // One batch short of full: the next cycle fills the store.
            pd.FC_FishMaterial.Set(max - once);
            pd.FC_Fish.Set(once * 5);
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(FCStateId.FullFishMat, ctr.curStateId);
            Assert.Equal(Str(max), Str(pd.FC_FishMaterial.value));

            // Full: fish wait, nothing more is made.
            GameBoot.Run(cd * 2);
            Assert.Equal(Str(max), Str(pd.FC_FishMaterial.value));
            Assert.Equal(Str(once * 4), Str(pd.FC_Fish.value));

            // Material taken away (as the drone does): work resumes.
            pd.FC_FishMaterial.Set(HugeNum.zero);
            Assert.Equal(FCStateId.Work, ctr.curStateId);
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(Str(once), Str(pd.FC_FishMaterial.value));
        }

        /// <summary>The AD_FC buff doubles the batch while it runs at the end of the cycle; a buff that has
        /// run out by then does not.</summary>
        [Theory]
        [InlineData(0f, 1)]
        [InlineData(60f, 2)]
        [InlineData(0.5f, 1)]
        public void TheFactoryAdBuffDoublesTheBatchWhileItLasts(float buffSeconds, int factor)
        {
            var pd = Boot();
            if (buffSeconds > 0) GameBoot.Find<AdBuffManager>().AddBuff(CDTimerType.AD_FC, buffSeconds);
            pd.FC_Fish.Set(new HugeNum(20));
            GameBoot.Run(FcTable.GetCD() + 0.2f);
            Assert.Equal(Str(FcTable.GetOnceProduce() * factor), Str(pd.FC_FishMaterial.value));
        }

        // ---- Factory upgrade ----

        private static UIFactory_V OpenFactoryPanel()
        {
            MainScene.OpenPanel<UIFactory_V>();
            GameBoot.Run(0.2f);
            return GameBoot.Find<UIFactory_V>();
        }

        [Fact]
        public void TheUpgradeButtonBuysTheNextFactoryLevel()
        {
            var pd = Boot();
            HugeNum cost = FcTable.GetCurCost();
            pd.goldCount.Set(cost + new HugeNum(7));
            var view = OpenFactoryPanel();
            // The fish per job now and after the upgrade, not "System.String[]".
            Assert.EndsWith(Str(FcTable.GetFC_Cur()), view.refFC_UpgradeBeforMess.text);
            Assert.EndsWith(Str(FcTable.GetFC_Next()), view.refFC_UpgradeAfterMess.text);

            view.refBT_Grade.UIBtn.button.onClick.Invoke();

            Assert.Equal(2, pd.FactoryLv.value);
            Assert.Equal("7", Str(pd.goldCount.value));
            Assert.Equal("LV.2", view.refFactoryLv.text);
        }

        [Fact]
        public void TheFactoryUpgradeIsRefusedWithTooLittleGoldAndAtTheMaximumLevel()
        {
            var pd = Boot();
            HugeNum cost = FcTable.GetCurCost();
            pd.goldCount.Set(cost - HugeNum.one);
            var view = OpenFactoryPanel();

            // Short of gold: the button is off and a click changes nothing; the command alone refuses too.
            Assert.False(view.refBT_Grade.btn.interactable);
            view.refBT_Grade.UIBtn.button.onClick.Invoke();
            new CMD_FC_Upgrade().Execute();
            Assert.Equal(1, pd.FactoryLv.value);
            Assert.Equal(Str(cost - HugeNum.one), Str(pd.goldCount.value));

            // At the last level: the max button replaces the upgrade button and the command takes no gold.
            int last = FcTable.GetInfoLen();
            pd.FactoryLv.Set(last);
            pd.goldCount.Set(new HugeNum(999));
            Assert.False(view.refBT_Grade.gameObject.activeSelf);
            Assert.True(view.refBT_max.gameObject.activeSelf);
            new CMD_FC_Upgrade().Execute();
            Assert.Equal(last, pd.FactoryLv.value);
            Assert.Equal("999", Str(pd.goldCount.value));
        }

        // ---- Drone transport ----

        [Fact]
        public void TheDroneCarriesFactoryMaterialToAnUnlockedWorkshop()
        {
            var pd = Boot();
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            pd.FC_FishMaterial.Set(new HugeNum(10));
            GameBoot.Run(8f);

            Assert.True(pd.FC_FishMaterial.value.IsZero());
            Assert.True(pd.FC_Bot_FishMaterial.value.IsZero());
            // The workshop may already have made some of it into products.
            Assert.Equal("10", Str(pd.WS_FishMat.Get(1) + pd.WS_Product.Get(1)));
        }

        [Fact]
        public void TheFactoryAdBuffSpeedsUpTheDroneAlsoWhenItStartsWhileTheDroneWaits()
        {
            var pd = Boot();
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            GameBoot.Run(2f);   // the drone waits at its start for material
            GameBoot.Find<AdBuffManager>().AddBuff(CDTimerType.AD_FC, 60f);
            pd.FC_FishMaterial.Set(new HugeNum(10));
            GameBoot.Run(3f);   // without the buff the load and flight take over 4 s
            Assert.Equal("10", Str(pd.WS_FishMat.Get(1) + pd.WS_Product.Get(1)));
        }

        [Fact]
        public void TheDroneDeliversOnlyToUnlockedWorkshops()
        {
            var pd = Boot();
            // Nothing unlocked (a fresh save: Lock / Plan / NoPlan): the drone takes nothing.
            pd.FC_FishMaterial.Set(new HugeNum(10));
            GameBoot.Run(5f);
            Assert.Equal("10", Str(pd.FC_FishMaterial.value));
            Assert.True(pd.FC_Bot_FishMaterial.value.IsZero());

            // Workshop 2 unlocked, 1 and 3 not: everything goes to 2 (never to the factory's own point 0).
            pd.WS_States.Set(2, WSState.UnLock_Upgrade);
            GameBoot.Run(8f);
            Assert.True(pd.FC_FishMaterial.value.IsZero());
            Assert.Equal("10", Str(pd.WS_FishMat.Get(2) + pd.WS_Product.Get(2)));
            foreach (int i in new[] { 0, 1, 3 })
                Assert.True((pd.WS_FishMat.Get(i) + pd.WS_Product.Get(i)).IsZero(), "workshop " + i);
        }

        [Fact]
        public void TheDroneFillsAWorkshopOnlyUpToItsCapacityAndLosesNothing()
        {
            var pd = Boot();
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            HugeNum cap = WsTable.GetCurWareHouseMax(1);
            // More than the workshop holds: the drone keeps the rest aboard until room is made.
            HugeNum total = cap + new HugeNum(5);
            pd.FC_FishMaterial.Set(total);
            for (int s = 0; s < 12; s++)
            {
                GameBoot.Run(1f);
                Assert.True(MathUtil.BiggerOrEqu(cap, pd.WS_FishMat.Get(1)), "workshop 1 over capacity");
                Assert.Equal(Str(total), Str(ShoreTotal(pd)));
            }
            Assert.True(pd.FC_FishMaterial.value.IsZero());
            Assert.True(pd.WS_FishMat.Get(1).IsPositive());
        }

        // ---- Workshop production ----

        private static WSWorkCtr Workshop(int id)
        {
            foreach (var w in UnityEngine.Object.FindObjectsOfType<WSWorkCtr>())
                if (w.ws_id == id) return w;
            return null;
        }

        [Fact]
        public void AWorkshopTurnsMaterialIntoProductsEachCycle()
        {
            var pd = Boot();
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            pd.WS_FishMat.Set(1, new HugeNum(10));
            Assert.Equal(FSM_WS_StateId.Work, Workshop(1).curStateId);
            GameBoot.Run(WsTable.GetCD(1) + 0.2f);

            HugeNum once = WsTable.GetWorkOnceCostFishMat(1, pd.WS_Stage.Get(1), pd.WS_Level.Get(1));
            Assert.Equal(Str(once), Str(pd.WS_Product.Get(1)));
            Assert.Equal(Str(new HugeNum(10) - once), Str(pd.WS_FishMat.Get(1)));
        }

        [Fact]
        public void AWorkshopDoesNotProduceWhenLockedOrWithoutMaterialAndMakesOnlyWhatIsLeft()
        {
            var pd = Boot();
            var ws = Workshop(1);
            float cd = WsTable.GetCD(1);
            HugeNum once = WsTable.GetWorkOnceCostFishMat(1, pd.WS_Stage.Get(1), pd.WS_Level.Get(1));

            // Locked, even with material.
            pd.WS_FishMat.Set(1, new HugeNum(10));
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(FSM_WS_StateId.Start, ws.curStateId);
            Assert.True(pd.WS_Product.Get(1).IsZero());

            // Unlocked with no material: it waits.
            pd.WS_FishMat.Set(1, HugeNum.zero);
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(FSM_WS_StateId.NoFishMat, ws.curStateId);
            Assert.True(pd.WS_Product.Get(1).IsZero());

            // Less than one cycle's cost: it makes what is left, then waits again.
            HugeNum few = once - HugeNum.one;
            pd.WS_FishMat.Set(1, few);
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(Str(few), Str(pd.WS_Product.Get(1)));
            Assert.True(pd.WS_FishMat.Get(1).IsZero());
            Assert.Equal(FSM_WS_StateId.NoFishMat, ws.curStateId);
        }

        [Fact]
        public void AWorkshopStopsWhenItsProductStoreIsFull()
        {
            var pd = Boot();
            var ws = Workshop(1);
            float cd = WsTable.GetCD(1);
            HugeNum max = WsTable.GetCurWareHouseMax(1);

            // One short of full: the cycle makes only what fits, then the workshop stops.
            pd.WS_Product.Set(1, max - HugeNum.one);
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            pd.WS_FishMat.Set(1, new HugeNum(10));
            GameBoot.Run(cd + 0.2f);
            Assert.Equal(Str(max), Str(pd.WS_Product.Get(1)));
            Assert.Equal("9", Str(pd.WS_FishMat.Get(1)));
            Assert.Equal(FSM_WS_StateId.FullProduct, ws.curStateId);

            GameBoot.Run(cd * 2);
            Assert.Equal("9", Str(pd.WS_FishMat.Get(1)));

            // Products taken away (as the freighter does): work resumes.
            pd.WS_Product.Set(1, HugeNum.zero);
            Assert.Equal(FSM_WS_StateId.Work, ws.curStateId);
        }
    }
}
