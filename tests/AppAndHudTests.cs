/*
 * Drives the booted game as a player would: it invokes pointer handlers and button onClick lists
 * directly, then checks PlayerData, the save file, the HUD's texts and the recorded analytics
 * events. Every test boots through GameBoot.Boot, which unloads the former world. The tests still
 * share a few statics, so those are reset or restored by hand: CheatBtn.curIndex, the SDK client's
 * Initialized flag, the current language and handlers added to global events. Timed behaviour is
 * reached by stepping frames, either a count with EngineHost.Step or seconds of game time with
 * GameBoot.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLABEX.Cheating;
using DORLABEX.EventDispacher;
using DORLABEX.Lan;
using DORLABEX.UI;
using FishIdle;
using I2.Loc;
using MelravanSdk;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Cheat panel, save and reload, localisation, analytics, main HUD, launcher and app lifecycle.</summary>
    public class AppAndHudTests
    {
        /// <summary>
        /// SubmitPassword with this text opens the console; any other text leaves the prompt up and
        /// keeps the typed text in the field.
        /// </summary>
        const string CheatPassword = "YOUR_CHEAT_PASSWORD";
        /// <summary>
        /// The btnId order of corner presses that brings up the password prompt; CheatBtn.curIndex
        /// tracks how far into it the presses have come.
        /// </summary>
        static readonly int[] CheatSequence = { 1, 2, 1, 1, 2, 1 };

        /// <summary>
        /// Looked up again on every read, so after a second Boot it gives the new world's
        /// PlayerData; tests that reboot therefore read it again (pd = PD) instead of keeping the
        /// old reference.
        /// </summary>
        static PlayerData PD => GameBoot.PD;

        /// <summary>
        /// For each id in turn, clicks the first CheatBtn whose btnId matches; First throws if no
        /// button has that id. No frames are stepped between presses, so a whole call lands within
        /// one frame.
        /// </summary>
        static void PressCheatButtons(params int[] ids)
        {
            var buttons = UnityEngine.Object.FindObjectsOfType<CheatBtn>();
            foreach (var id in ids)
                buttons.First(b => b.btnId == id).OnPointerClick(new PointerEventData());
        }

        /// <summary>
        /// Takes the password prompt to be the panel's first child; its activeSelf shows whether
        /// the button sequence was completed.
        /// </summary>
        static GameObject Prompt => GameBoot.Find<CheatPanel>().transform.GetChild(0).gameObject;

        /// <summary>
        /// Types into the panel's field, then invokes the first Button under the panel, inactive
        /// ones included (the true argument), so the submit button is found whatever the prompt's
        /// state.
        /// </summary>
        static void SubmitPassword(string password)
        {
            var panel = GameBoot.Find<CheatPanel>();
            panel.inputField.text = password;
            panel.GetComponentInChildren<UnityEngine.UI.Button>(true).onClick.Invoke();
        }

        /// <summary>The corner buttons in order, then the password: the console opens.</summary>
        static void OpenCheatConsole()
        {
            CheatBtn.curIndex = 0;   // the sequence counter is static: start from a clean one
            PressCheatButtons(CheatSequence);
            SubmitPassword(CheatPassword);
        }

        /// <summary>
        /// Matches a console view by viewName or title. This needs CheatConsole.current, so the
        /// console must be open first (OpenCheatConsole), and First throws when no view matches.
        /// </summary>
        static CCView Cheat(string name) => CheatConsole.current.views.First(v => v.viewName == name || v.title == name);

        /// <summary>
        /// Sends focus loss and then pause to every object as one trip to the background; the
        /// lifecycle test expects this pair to raise the focus event only once.
        /// </summary>
        static void Background() { EngineHost.Broadcast("OnApplicationFocus", false); EngineHost.Broadcast("OnApplicationPause", true); }

        // ------------------------------------------------------------------ cheat panel

        [Fact]
        public void CheatButtonsAndPasswordOpenTheConsoleWhoseGoldCommandPays()
        {
            GameBoot.Boot();
            // Clears the static current console before the sequence, so the button presses can
            // only show the prompt, not find a console already open.
            CheatConsole.CloseConsole();
            CheatBtn.curIndex = 0;
            PressCheatButtons(CheatSequence);
            // The full sequence alone brings up the prompt; the console stays shut until the
            // password is given.
            Assert.True(Prompt.activeSelf);
            Assert.False(CheatConsole.current);

            // The right password opens the console, hides the prompt and empties the field.
            SubmitPassword(CheatPassword);
            Assert.True(CheatConsole.current);
            Assert.False(Prompt.activeSelf);
            Assert.Equal("", GameBoot.Find<CheatPanel>().inputField.text);

            var gold = PD.goldCount.value;
            // The option is chosen by its index in options, found from its text "1000", so the
            // test does not depend on where that option sits; gold must then rise by exactly 1000.
            Cheat("加金币").Select(Array.IndexOf(Cheat("加金币").options, "1000"));
            Assert.Equal(gold + new DORLABEX.Math.HugeNum(1000), PD.goldCount.value);
        }

        [Fact]
        public void CheatDoorRules_WrongPressOrPasswordKeepItShut_DockAndKeyComboOpenIt()
        {
            GameBoot.Boot();
            CheatConsole.CloseConsole();
            CheatBtn.curIndex = 0;
            // A wrong press starts the sequence over: the rest of it no longer opens the door.
            PressCheatButtons(1, 2, 2);
            // The wrong third press sent the counter back, so these last four presses of the
            // sequence do not complete it.
            PressCheatButtons(1, 1, 2, 1);
            Assert.False(Prompt.activeSelf);

            // A wrong password keeps the console shut and the text in the field.
            CheatBtn.curIndex = 0;
            PressCheatButtons(CheatSequence);
            SubmitPassword("guess");
            Assert.False(CheatConsole.current);
            Assert.True(Prompt.activeSelf);
            Assert.Equal("guess", GameBoot.Find<CheatPanel>().inputField.text);

            // Once opened, the console leaves a dock button on the master canvas that opens it without the password.
            SubmitPassword(CheatPassword);
            // The dock is held in a static current set when the console opens; its parent is the
            // UIDirector's transform.
            var dock = CCDockButton.current;
            Assert.True(dock);
            Assert.Same(GameBoot.Find<UIDirector>().transform, dock.transform.parent);
            CheatConsole.CloseConsole();
            // After the console is closed, a click on the dock reopens it with no password asked.
            dock.OnPointerClick(new PointerEventData());
            Assert.True(CheatConsole.current);

            // LeftControl+X toggles the console.
            EngineHost.HoldKey(KeyCode.LeftControl, true);
            // With LeftControl held, X held on a stepped frame closes the open console.
            EngineHost.HoldKey(KeyCode.X, true);
            EngineHost.Step(1);
            Assert.False(CheatConsole.current);
            // X is released for one frame and pressed again; that new press reopens the console,
            // so each press toggles once.
            EngineHost.HoldKey(KeyCode.X, false);
            EngineHost.Step(1);
            EngineHost.HoldKey(KeyCode.X, true);
            EngineHost.Step(1);
            Assert.True(CheatConsole.current);
        }

        [Fact]
        public void CheatSequenceProgressLapsesAfterFiveSeconds_EveryAttempt()
        {
            GameBoot.Boot();
            Time.timeScale = 20f;   // fewer frames for the wait (the next boot sets it back)
            // Drops any clear-coroutine handle left in the static field from the former boot,
            // whose world has been unloaded.
            CheatBtn.DelayClearCoroutine = null;
            // Two attempts check that the lapse still works after it has already happened once.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                CheatBtn.curIndex = 0;
                PressCheatButtons(1, 2, 1);
                // At timeScale 20, Run steps ceil(5.5 × 56 / 20) = ceil(15.4) = 16 frames, which
                // is past the five-second lapse.
                GameBoot.Run(5.5f);
                PressCheatButtons(1, 2, 1);
                // The first half lapsed during the wait, so the second half alone does not show
                // the prompt.
                Assert.False(Prompt.activeSelf);
            }
        }

        [Fact]
        public void CheatCommandsChangePlayerData()
        {
            GameBoot.Boot();
            OpenCheatConsole();
            var pd = PD;
            pd.goldCount.Set(new DORLABEX.Math.HugeNum(500));
            Cheat("金币翻倍").Select(2);   // "10"
            // 500 × 10 = 5000.
            Assert.Equal(new DORLABEX.Math.HugeNum(5000), pd.goldCount.value);
            Cheat("金币翻倍").Select(0);   // "?" does not parse: no change
            Assert.Equal(new DORLABEX.Math.HugeNum(5000), pd.goldCount.value);
            Cheat("金币翻倍").Select(4);   // "1k"
            // 5000 × 1000 = 5 × 10^6, written as HugeNum(5, 6) in these assertions.
            Assert.Equal(new DORLABEX.Math.HugeNum(5, 6), pd.goldCount.value);
            Cheat("加金币").Select(3);     // "1t"
            // Adds 10^12 to the 5 × 10^6 already held, and the two amounts are summed as HugeNums.
            Assert.Equal(new DORLABEX.Math.HugeNum(1, 12) + new DORLABEX.Math.HugeNum(5, 6), pd.goldCount.value);

            var pond = DataManager.Instance.GetTable<FishPondTable>();
            int total = pond.GetCurTotalExp();
            Cheat("加经验").Click();
            // From a fresh boot's 0, the command leaves experience at 32% of the level's total,
            // floored: a total of 250 gives 80.
            Assert.Equal(Mathf.FloorToInt(total * 0.32f), pd.CurrentExp.value);

            int gems = pd.Gem.value, level = pd.fishPondLevel.value;
            Cheat("渔场升级+1").Click();
            Assert.Equal(level + 1, pd.fishPondLevel.value);
            Assert.Equal(0, pd.CurrentExp.value);
            // The cheat level-up empties current experience and pays one gem.
            Assert.Equal(gems + 1, pd.Gem.value);
        }

        // ------------------------------------------------------------------ save and reload

        [Fact]
        public void WhatIsSavedOnPauseIsReadBackByTheNextBoot()
        {
            // Boot returns the data folder so that later boots can be pointed at the same save.
            var path = GameBoot.Boot();
            var pd = PD;
            pd.goldCount.Add(new DORLABEX.Math.HugeNum(1234));
            pd.Gem.Add(7);
            pd.fishPondLevel.Set(3);
            pd.WS_States.Set(1, WSState.UnLock_Upgrade);
            pd.SkinStates.Set(2, SkinState._3_Own);
            EngineHost.Broadcast("OnApplicationPause", true);
            // A pause alone writes game.sav, and the file is checked right after it.
            Assert.True(File.Exists(Path.Combine(path, "game.sav")));
            pd.Gem.Add(100);   // after the write: not on disk until the next pause or quit

            // Rebooting on the same folder reads the save back; the 100 gems added after the write
            // were never stored, so Gem reads 7.
            GameBoot.Boot(path);
            pd = PD;
            Assert.Equal(new DORLABEX.Math.HugeNum(1234), pd.goldCount.value);
            Assert.Equal(7, pd.Gem.value);
            Assert.Equal(3, pd.fishPondLevel.value);
            Assert.Equal(WSState.UnLock_Upgrade, pd.WS_States.Get(1));
            Assert.Equal(SkinState._3_Own, pd.SkinStates.Get(2));
            Assert.Equal(2, pd.runningTime.value);   // the second run

            // Quitting writes too.
            pd.Gem.Add(5);
            EngineHost.Broadcast("OnApplicationQuit");
            GameBoot.Boot(path);
            // The quit wrote 7 + 5 = 12, which the third boot reads; the lost 100 never come back.
            Assert.Equal(12, PD.Gem.value);
        }

        [Fact]
        public void AFreshSaveHoldsTheStartingValues()
        {
            var path = GameBoot.Boot();
            var pd = PD;
            Assert.Equal(DORLABEX.Math.HugeNum.zero, pd.goldCount.value);
            Assert.Equal(0, pd.Gem.value);
            Assert.Equal(1, pd.fishPondLevel.value);
            Assert.Equal(0, pd.CurrentExp.value);
            Assert.Equal(1, pd.FactoryLv.value);
            Assert.Equal(1, pd.BoatWeaponID.value);
            Assert.Equal(1, pd.BoatWeaponLevel.value);
            Assert.Equal(1, pd.CurSkinID.value);
            Assert.Equal(SkinState._3_Own, pd.SkinStates.Get(1));
            Assert.Equal(1, pd.FreighterStage.value);
            Assert.Equal(1, pd.FreighterLevel.value);
            Assert.Equal(WSState.Lock, pd.WS_States.Get(1));
            Assert.Equal(WSState.Plan, pd.WS_States.Get(2));
            Assert.Equal(WSState.NoPlan, pd.WS_States.Get(3));
            // The boot's frames may or may not have moved guide step one on, so both states pass.
            Assert.Contains(pd.GD_Step.Get(GD_Step.S1_Input), new[] { GD_State.Wait, GD_State.Guiding });
            Assert.Equal(GD_State.NotStep, pd.GD_Step.Get(GD_Step.S2_PushFish));
            // A new player starts on the boat.
            Assert.True(GameBoot.Find<BrivaRioController>().IsOnBoat);
            Assert.Equal(1, pd.runningTime.value);
            Assert.False(File.Exists(Path.Combine(path, "game.sav")));   // nothing written before the first pause or quit
        }

        // ------------------------------------------------------------------ localisation

        [Fact]
        public void ALanguageChangeReTranslatesLabelsAndFormattedTexts()
        {
            GameBoot.Boot();
            // English is set first so that the later switch to Chinese is a real change and raises
            // the event exactly once.
            LocalizationManager.CurrentLanguage = "English";
            var changes = 0;
            SignalHandler onChanged = () => changes++;
            GlobalEvent.OnLanguageChanged.Add(onChanged);
            try
            {
                var canvas = GameBoot.Find<UIDirector>().transform;
                var title = new GameObject("Title", typeof(RectTransform), typeof(TextMeshProUGUI));
                title.transform.SetParent(canvas, false);
                // SetKey translates at once, so the label already reads the English term.
                var label = title.AddComponent<I2Label>().SetKey("D_button_1");
                // A label with a fallback text and a key that has no term keeps its fallback, even
                // across a language change.
                var missing = new GameObject("Missing", typeof(RectTransform), typeof(TextMeshProUGUI)).AddComponent<I2Label>()
                    .SetLable("Fallback").SetKey("No_Such_Term");
                var rate = new GameObject("Rate", typeof(RectTransform), typeof(TextMeshProUGUI)).AddComponent<I2FormatText>();
                rate.I2_key = "workshop_rate_1";
                // The formatted text keeps its argument: after the language change it is formatted
                // again with "5" into the new pattern.
                rate.TextFormate("5");
                Assert.Equal("Upgrade", label.text);
                Assert.Equal("Fish material per job: 5", rate.text);

                LocalizationManager.CurrentLanguage = "Chinese";
                Assert.Equal(1, changes);
                Assert.Equal(LocalizationManager.GetTranslation("D_button_1"), label.text);
                Assert.NotEqual("Upgrade", label.text);
                Assert.Equal(string.Format(LocalizationManager.GetTranslation("workshop_rate_1"), "5"), rate.text);
                Assert.Equal("Fallback", missing.text);
                // Translate trims spaces around the key, and for an unknown key it gives an empty
                // string, unlike the label, which keeps its fallback.
                Assert.Equal(label.text, Language.Translate(" D_button_1 "));
                Assert.Equal("", Language.Translate("No_Such_Term"));
            }
            finally
            {
                // The language and the event's handler list are statics, so both are restored
                // whatever failed; otherwise the next test would inherit them.
                LocalizationManager.CurrentLanguage = "English";
                GlobalEvent.OnLanguageChanged.Remove(onChanged);
            }
        }

        // ------------------------------------------------------------------ analytics

        static JObject LastEvent(string name) => JObject.Parse(MelravanSdkClient.Events.Last(e => e.name == name).payload);

        [Fact]
        public void TheBootAndGameActionsAreReportedToAnalytics()
        {
            // Cleared before the boot so that only this boot's events are read.
            MelravanSdkClient.Events.Clear();
            GameBoot.Boot();
            var boot = MelravanSdkClient.Events.Where(e => e.name == "melravan_game_init" || e.name == "melravan_game_login").ToList();
            // Each login event becomes 0 and each init event becomes its initid from the payload,
            // so the order of both kinds can be compared in one array.
            var steps = boot.Select(e => e.name == "melravan_game_login" ? 0 : (int)JObject.Parse(e.payload)["initid"]).ToArray();
            Assert.Equal(new[] { 1, 2, 0, 3, 4, 5, 6 }, steps);   // launcher, login, then GameRoot's init steps in order

            OpenCheatConsole();
            int level = PD.fishPondLevel.value;
            Cheat("渔场升级+1").Click();
            var levelUp = LastEvent("melravan_game_levelup");
            // The level-up event carries the level after (aflevel) and the level before
            // (beflevel).
            Assert.Equal(level + 1, (int)levelUp["aflevel"]);
            Assert.Equal(level, (int)levelUp["beflevel"]);

            GameBoot.Find<UIMain_V>().refSetIcon.button.onClick.Invoke();   // the HUD's settings button reports its click
            var click = LastEvent("melravan_game_buttonclick");
            // Name and result are compared as one tuple; a click reports result 1 here.
            Assert.Equal(("设置", 1), ((string)click["buttonname"], (int)click["buttonresult"]));

            EngineHost.Broadcast("OnApplicationQuit");
            // Quit reports the online time as whole seconds of unscaled time; both sides are cut
            // to int, so a fraction of a second cannot fail it.
            Assert.Equal((int)Time.unscaledTime, (int)LastEvent("melravan_game_logout")["onlinetime"]);
        }

        // ------------------------------------------------------------------ main HUD

        [Fact]
        public void TheHudShowsPlayerDataAndFollowsItsChanges()
        {
            GameBoot.Boot();
            var hud = GameBoot.Find<UIMain_V>();
            var pd = PD;
            // A local function, because capacity depends on the boat weapon level and has to be
            // read again after each change.
            string Capacity() => DataManager.Instance.GetTable<BoatWeaponTable>().GetCurMaxWareHouse().ToString();
            Assert.True(hud.gameObject.activeInHierarchy);
            Assert.Equal(pd.goldCount.value.ToString(), hud.refGoldNum.text);
            // refPearNum shows the gem count, as the Gem.Add(25) below confirms.
            Assert.Equal("0", hud.refPearNum.text);
            Assert.Equal("0/" + Capacity(), hud.refFishHeadNum.text);
            Assert.Equal("LV.1", hud.refCurrentLv.text);
            // refSpeedNum shows the experience bar as a percentage, 0% at the start.
            Assert.Equal("0%", hud.refSpeedNum.text);

            OpenCheatConsole();
            Cheat("加金币").Select(3);   // "1t"
            Assert.Equal(pd.goldCount.value.ToString(), hud.refGoldNum.text);
            pd.Gem.Add(25);
            Assert.Equal("25", hud.refPearNum.text);
            pd.Boat_Fish.Add(new DORLABEX.Math.HugeNum(4));
            Assert.Equal("4/" + Capacity(), hud.refFishHeadNum.text);
            pd.BoatWeaponLevel.Add(1);
            // The fish text is rebuilt on a weapon-level change too, with the count still 4 over
            // the new capacity.
            Assert.Equal("4/" + Capacity(), hud.refFishHeadNum.text);

            var pond = DataManager.Instance.GetTable<FishPondTable>();
            pd.CurrentExp.Set(pond.GetCurTotalExp() / 2);
            Assert.Equal(pond.ExpFill(), hud.refFill.fillAmount);
            Assert.Equal(pond.ExpFill(), hud.refHandle.anchorMin.x);
            // Fill, handle anchor and percentage all follow ExpFill; the percentage rounds up, so
            // a fill of 0.495 shows ceil(49.5) = 50%.
            Assert.Equal($"{Mathf.CeilToInt(100 * pond.ExpFill())}%", hud.refSpeedNum.text);
            pd.CurrentExp.Set(pond.GetCurTotalExp() * 3);   // beyond the level's total: the bar stays full
            // Excess experience is clamped at a fill of 1.
            Assert.Equal(1f, hud.refFill.fillAmount);
            Assert.Equal("100%", hud.refSpeedNum.text);
            Cheat("渔场升级+1").Click();
            Assert.Equal("LV.2", hud.refCurrentLv.text);
            // The level-up resets experience, so LV.2 starts at 0%.
            Assert.Equal("0%", hud.refSpeedNum.text);
        }

        // ------------------------------------------------------------------ launcher

        [Fact]
        public void TheLauncherLoadsTheMainSceneOnceTheSdkIsReady()
        {
            MelravanSdkClient.Initialized = false;
            // The flag is static, so the finally block sets it back; otherwise later boots would
            // stay held at the launcher.
            try
            {
                GameBoot.Boot(frames: 30);
                // While the SDK is not ready, the launcher waits: after 30 frames there is no main
                // scene and no PlayerData.
                Assert.False(SceneManager.GetSceneByName("MainScene").isLoaded);
                Assert.Null(PD);
                MelravanSdkClient.Initialized = true;
                EngineHost.Step(3);
                // Three frames after the flag turns true, the main scene is loaded.
                Assert.True(SceneManager.GetSceneByName("MainScene").isLoaded);
                Assert.NotNull(PD);
                GameBoot.Run(1f);   // the fade-out, then the launcher scene goes
                Assert.False(SceneManager.GetSceneByName("LauncherScene").isLoaded);
                Assert.Null(GameBoot.Find<FishIdle.Game.Launcher>());
            }
            finally { MelravanSdkClient.Initialized = true; }
        }

        // ------------------------------------------------------------------ app lifecycle

        [Fact]
        public void GoingToBackgroundAndBackIsHandledOncePerSwitchAndWritesTheSave()
        {
            var path = GameBoot.Boot();
            var focus = new List<bool>();
            // Records each value the global focus event carries, in order.
            SignalHandler<bool> onFocus = focus.Add;
            GlobalEvent.OnApplicationFocusEvent.Add(onFocus);
            try
            {
                PD.Gem.Add(3);
                Background();   // focus lost and pause: one switch
                Assert.Equal(new[] { false }, focus);
                // The pause wrote the save: GemCount in the JSON file is the 3 just added to a
                // fresh 0.
                Assert.Equal(3, (int)JObject.Parse(File.ReadAllText(Path.Combine(path, "game.sav")))["GemCount"]);

                EngineHost.Broadcast("OnApplicationPause", false);
                EngineHost.Broadcast("OnApplicationFocus", true);
                // Coming back sends pause-off and then focus-on, and only one true is added: one
                // entry per switch.
                Assert.Equal(new[] { false, true }, focus);
            }
            finally { GlobalEvent.OnApplicationFocusEvent.Remove(onFocus); }
        }

        [Fact]
        public void CrossingMidnightRaisesTheCrossDaysEvent()
        {
            GameBoot.Boot();
            var days = new List<DateTime>();
            SignalHandler<DateTime> onCross = days.Add;
            GlobalEvent.OnCrossDays.Add(onCross);
            try
            {
                EngineHost.Step(2);
                // Two frames on the same day raise nothing.
                Assert.Empty(days);
                UnbiasedTime.Instance.timeOffset = -24 * 3600;   // the device clock now reads a day later
                EngineHost.Step(1);
                Assert.NotEmpty(days);
                // One frame after the clock offset, the day change is seen; every event carries
                // tomorrow's date.
                Assert.All(days, d => Assert.Equal(DateTime.Now.Date.AddDays(1), d.Date));
                days.Clear();
                // Two more frames on the new day, to check that the event does not fire again.
                EngineHost.Step(2);
                Assert.Empty(days);   // once per new day
            }
            finally { GlobalEvent.OnCrossDays.Remove(onCross); }
        }
    }
}
