/*
 * Drives game panels after a full boot: they are opened by name or by type through MainScene with
 * a DynamicObject of arguments, and the test listens on ViewScriptBase's static onViewOpened and
 * onViewClosed signals. Those signals outlive each boot, so every test removes its handlers in a
 * finally block; otherwise a later test would still feed lists from an earlier one. The last test
 * uses a bare UIPanelConf with no boot: it opens a prefab by name, then checks that ClearAll
 * destroys the open panel but keeps the prefab list.
 */
using System.Collections.Generic;
using DORLABEX.UI;
using DORLABEX.Util;
using DORLABEX.View;
using FishIdle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LibraryUiTests
    {
        private static void BootUi()
        {
            GameBoot.Boot();
        }

        /// <summary>
        /// The workshop view is drawn for the workshop id stored under "ws_id"; the opening test
        /// shows this when its state follows pd.WS_States for that id.
        /// </summary>
        private static DynamicObject WsArgs(int wsId)
        {
            var args = new DynamicObject();
            args.Set("ws_id", wsId);
            return args;
        }

        [Fact]
        public void PanelOpenedByNameRunsItsLifecycleWithItsArgumentsAndAProxyClickReachesItsHandler()
        {
            BootUi();
            var pd = GameBoot.PD;
            var opened = new List<ViewScriptBase>();
            var closed = new List<ViewScriptBase>();
            ViewScriptBase.onViewOpened.Add(opened.Add);
            ViewScriptBase.onViewClosed.Add(closed.Add);
            try
            {
                // Gold is set to exactly the unlock cost of workshop 1, so the click below can
                // afford the unlock.
                pd.goldCount.Set(DataManager.Instance.GetTable<WorkShopTable>().GetUnlockCost(1));
                MainScene.OpenPanel(nameof(UIWorkShop_V), WsArgs(1));
                var view = Assert.IsType<UIWorkShop_V>(Assert.Single(opened));
                Assert.Equal(nameof(UIWorkShop_V), view.name);
                Assert.True(view.gameObject.activeInHierarchy);
                Assert.Equal(WSState.Lock, view.state);

                // The unlock button: its Button's click goes through the UIButtonProxy to the view's handler.
                view.refBT_Grade.UIBtn.button.onClick.Invoke();
                // The click changes the saved state in PlayerData, not only the view.
                Assert.Equal(WSState.UnLock_Upgrade, pd.WS_States.Get(1));
                Assert.Equal(WSState.UnLock_Upgrade, view.state); // the open view redrew itself

                MainScene.ClosePanel<UIWorkShop_V>();
                Assert.Same(view, Assert.Single(closed));
                Assert.False(view.gameObject.activeSelf);

                // Opened again with other arguments: the same view, now for workshop 2.
                MainScene.OpenPanel(nameof(UIWorkShop_V), WsArgs(2));
                // Reopening reuses the same view instance instead of making a second one, and it
                // raises onViewOpened again.
                Assert.Equal(2, opened.Count);
                Assert.Same(view, opened[1]);
                Assert.Equal(pd.WS_States.Get(2), view.state);
            }
            finally
            {
                ViewScriptBase.onViewOpened.Remove(opened.Add);
                ViewScriptBase.onViewClosed.Remove(closed.Add);
            }
        }

        [Fact]
        public void PanelIsOpenedAndClosedOnlyOnceAndAnUnknownOneIsRefused()
        {
            BootUi();
            var opened = new List<ViewScriptBase>();
            var closed = new List<ViewScriptBase>();
            ViewScriptBase.onViewOpened.Add(opened.Add);
            ViewScriptBase.onViewClosed.Add(closed.Add);
            try
            {
                MainScene.ClosePanel<UIWorkShop_V>();          // not open: nothing to close
                MainScene.OpenPanel<UIWorkShop_V>(WsArgs(1));
                MainScene.OpenPanel<UIWorkShop_V>(WsArgs(2));  // already open: ignored
                Assert.Single(opened);
                Assert.Equal(WSState.Lock, ((UIWorkShop_V)opened[0]).state);
                // A second Close on a view that is already closed must not raise onViewClosed
                // again.
                opened[0].Close();
                opened[0].Close();
                Assert.Single(closed);

                MainScene.OpenPanel("NoSuchPanel_V");
                Assert.Single(opened);
            }
            finally
            {
                ViewScriptBase.onViewOpened.Remove(opened.Add);
                ViewScriptBase.onViewClosed.Remove(closed.Add);
            }
        }

        [Fact]
        public void PanelConfClearAllDestroysTheOpenPanelsAndKeepsItsPrefabs()
        {
            GameBoot.Reset();
            new GameObject("Canvas");
            var conf = ScriptableObject.CreateInstance<UIPanelConf>();
            conf.PanelList.Add(new GameObject("Popup"));
            conf.OpenPanel("Popup");
            var open = Assert.Single(conf.ActivePanel);
            conf.ClearAll();
            // The engine destroys objects at the end of a frame, so one step runs before the
            // check; the == null test relies on Unity's overloaded comparison for destroyed
            // objects.
            EngineHost.Step(1);
            Assert.True(open == null);
            Assert.Empty(conf.ActivePanel);
            // The prefab list survives ClearAll, so the same panel name can be opened again.
            Assert.NotNull(conf.OpenPanel("Popup"));
        }
    }
}
