// The log level is chosen at compile time by the caller's symbols: this file is built as a phone
// player (UNITY_ANDROID) at warning level (DLLOG_W).
#define DLLOG_W
#define UNITY_ANDROID

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DL.Cache;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using FishIdle;
using FishIdle.FSM;
using FishIdle.Game;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test checks one library piece on its own: HugeNum, LazySignal, logging, bindable
    /// properties, timers, state machines, tables and pools. Tests that depend on the frame clock
    /// reset the engine host first, so frames and objects left by earlier tests do not leak in.
    /// </summary>
    public class LibraryTests
    {
        // ------------------------------------------------------------------ HugeNum

        [Fact]
        public void HugeNumComputesAcrossSuffixesAndPrintsItsResultsBack()
        {
            // 1500 + 2500 = 4000, printed with the K suffix and no fraction.
            Assert.Equal("4K", (HugeNum.Parse("1.5K") + HugeNum.Parse("2.5K")).ToString());
            // 3×10^6 × 2×10^3 = 6×10^9, which moves up two suffix steps to B.
            Assert.Equal("6B", (HugeNum.Parse("3M") * HugeNum.Parse("2K")).ToString());
            // 10^12 / 10^3 = 10^9.
            Assert.Equal("1B", (HugeNum.Parse("1T") / HugeNum.Parse("1K")).ToString());
            // 3000 − 500 = 2500, so one decimal is kept in front of the suffix.
            Assert.Equal("2.5K", (HugeNum.Parse("3K") - HugeNum.Parse("500")).ToString());
            Assert.True(HugeNum.Parse("1.5K") == new HugeNum(1500));
            // The comparison operators agree with equality: 1.5K sits strictly between 1499 and
            // 1501.
            Assert.True(HugeNum.Parse("1.5K") > new HugeNum(1499) && HugeNum.Parse("1.5K") < new HugeNum(1501));
            // The four capitals are read in small letters too, as the cheat console writes them.
            Assert.Equal(new[] { 3, 6, 9, 12 }.Select(e => new HugeNum(5, e)), new[] { "5k", "5m", "5b", "5t" }.Select(HugeNum.Parse));
            // The first-line check shows that the second constructor argument is a power of ten.
            // Here aa is 10^15, so 2aa equals 2×10^15, and any three-letter suffix outranks the
            // largest two-letter one.
            Assert.True(HugeNum.Parse("2aa") >= new HugeNum(2, 15) && HugeNum.Parse("1aaa") > HugeNum.Parse("999zz"));
            // Every order of magnitude prints with its suffix and reads back to the same value.
            for (int e = 0; e < 2100; e++)
            {
                // 25×10^e for each exponent below 2100 covers the plain, single-letter, every
                // two-letter and the first three-letter suffixes. The exact round trip checks
                // printing and parsing at every magnitude.
                var v = new HugeNum(25, e);
                var text = v.ToString();
                Assert.True(HugeNum.Parse(text) == v, $"25E{e} printed as {text}");
            }
            // Trace: 10^7 prints as 10M and 10^11 as 100B. aa starts at 15 and each later pair
            // adds 3, so az is 15+25×3 = 90, ba is 93, zz is 15+675×3 = 2040, and aaa follows at
            // 2043.
            Assert.Equal(new[] { "1K", "10M", "100B", "1T", "1aa", "1az", "1ba", "1zz", "1aaa" },
                new[] { 3, 7, 11, 12, 15, 90, 93, 2040, 2043 }.Select(e => new HugeNum(1, e).ToString()));
        }

        /// <summary>
        /// Each case must throw: a doubled suffix, a pair in mixed case, letters with no number,
        /// and two decimal points.
        /// </summary>
        [Theory]
        [InlineData("5KK")]
        [InlineData("5Zz")]
        [InlineData("abc")]    // no digits at all
        [InlineData("1.5.3")]
        public void HugeNumRefusesTextWithABadSuffixOrNumber(string text)
        {
            Assert.Throws<FormatException>(() => HugeNum.Parse(text));
        }

        [Fact]
        public void HugeNumSignsAndMagnitudesFollowTheRules()
        {
            // Subtraction goes past zero to a negative value instead of stopping at zero.
            var diff = new HugeNum(5) - new HugeNum(8);
            Assert.True(diff.IsNegative());
            Assert.True(diff == new HugeNum(-3));
            // 500 − 2000 = −1500, printed with its sign and the K suffix.
            Assert.Equal("-1.5K", (new HugeNum(500) - HugeNum.Parse("2K")).ToString());
            // Order follows the signed value, so among negatives −50 is below −3.
            Assert.True(HugeNum.Parse("-5K") < new HugeNum(1) && new HugeNum(-50) < new HugeNum(-3));
            // Integers stay exact up to 10^16; a term below the other's precision is dropped.
            Assert.True(HugeNum.Parse("1aa") + 1 == new HugeNum(1000000000000001L));
            // Next to 10^300 the added 1 is far below the precision and vanishes.
            Assert.True(new HugeNum(1, 300) + 1 == new HugeNum(1, 300));
            // Fractions under 1000 are shown rounded up; a division by zero gives a huge value, not a throw.
            Assert.Equal("3", new HugeNum(2.1).ToString());
            // The quotient only has to exceed 10^300; no exception is expected.
            Assert.True(new HugeNum(5) / HugeNum.zero > new HugeNum(1, 300));
            // Floor and Ceiling of negative fractions go to the integer below and above.
            Assert.True(new HugeNum(-0.5).Floor() == HugeNum.neg_one && new HugeNum(-0.5).Ceiling() == HugeNum.zero);
            // −2.5 floors to −3, not to the −2 that truncation would give.
            Assert.True(new HugeNum(-2.5).Floor() == new HugeNum(-3));
        }

        [Fact]
        public void HugeNumReadsDecimalTextTheSameWhereTheLocaleWritesADecimalComma()
        {
            // CurrentCulture is changed for the test and must be restored in finally, or every
            // later test on this thread would parse with a decimal comma.
            var culture = CultureInfo.CurrentCulture;
            // InvariantCulture is read-only, so it is cloned before its separators are changed.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            // With the point as the group mark, a parse that followed this culture could read
            // "1.5" as 15 or reject it.
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                // Both values must read the point as a decimal mark, whatever the current culture
                // says.
                Assert.True(HugeNum.Parse("1.5K") == new HugeNum(1500));
                Assert.True(HugeNum.Parse("2.5") == new HugeNum(2.5));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // ------------------------------------------------------------------ signals

        [Fact]
        public void SignalCallsHandlersByPriorityAndOneShotsOnce()
        {
            var calls = new List<string>();
            var signal = new LazySignal<int>();
            // The arguments are handler, priority and a one-shot flag. The expected order first,
            // once, usual, late shows that lower numbers run first, and that a handler added
            // without a priority ran after 1000 and before 2000.
            signal.Add(v => calls.Add("late" + v), 2000);
            signal.Add(v => calls.Add("first" + v), 10);
            signal.Add(v => calls.Add("once" + v), 1000, true);
            signal.Add(v => calls.Add("usual" + v));
            signal.Emit(1);
            signal.Emit(2);
            // The one-shot handler appears only in the first pass.
            Assert.Equal(new[] { "first1", "once1", "usual1", "late1", "first2", "usual2", "late2" }, calls);
            signal.RemoveAll();
            // After RemoveAll no handler is left, so the count stays at 7.
            signal.Emit(3);
            Assert.Equal(7, calls.Count);
        }

        [Fact]
        public void SignalChangesMadeWhileEmittingApplyFromTheNextEmit()
        {
            var calls = new List<string>();
            var signal = new LazySignal();
            // The handlers are held in variables so Remove gets the same delegate instance that
            // was added.
            SignalHandler later = () => calls.Add("later");
            SignalHandler added = () => calls.Add("added");
            // A one-shot handler at priority 10 removes the priority-20 handler and adds one at
            // priority 1 while the pass is running.
            signal.Add(() =>
            {
                calls.Add("remover");
                signal.Remove(later);
                signal.Add(added, 1);
            }, 10, true);
            signal.Add(later, 20);
            signal.Emit();
            // The removed handler is already skipped in this pass, and the newly added one is not
            // called in it.
            Assert.Equal(new[] { "remover" }, calls);
            signal.Emit();
            // The remover was one-shot and is gone; the handler it added now runs.
            Assert.Equal(new[] { "remover", "added" }, calls);

            // RemoveAll from inside a handler stops the rest of that pass.
            calls.Clear();
            // The clearing handler runs at priority 0, ahead of "added" at 1, so "added" is the
            // handler that is cut off.
            signal.Add(() => { calls.Add("clear"); signal.RemoveAll(); }, 0);
            signal.Emit();
            signal.Emit();
            // A single "clear" shows that "added" was skipped in that pass and that the second
            // Emit found no handlers at all.
            Assert.Equal(new[] { "clear" }, calls);
        }

        [Fact]
        public void SignalEmittedFromItsOwnHandlerRunsTheInnerPassFirst()
        {
            var calls = new List<string>();
            var signal = new LazySignal<int>();
            signal.Add(depth =>
            {
                calls.Add("a" + depth);
                // Emitting again from inside a handler starts a nested pass that finishes before
                // the outer pass goes on.
                if (depth == 0) signal.Emit(1);
            }, 1);
            signal.Add(depth => calls.Add("once" + depth), 2, true);
            signal.Add(depth => calls.Add("b" + depth), 3);
            signal.Emit(0);
            // The one-shot handler ran in the inner pass and is not called again by the outer one.
            Assert.Equal(new[] { "a0", "a1", "once1", "b1", "b0" }, calls);
        }

        [Fact]
        public void SignalKeepsWorkingAfterAHandlerThrew()
        {
            var calls = new List<string>();
            var signal = new LazySignal();
            SignalHandler faulty = () => throw new InvalidOperationException("broken listener");
            signal.Add(faulty);
            // The handler's exception comes out of Emit instead of being swallowed.
            Assert.Throws<InvalidOperationException>(() => signal.Emit());
            signal.Remove(faulty);
            signal.Add(() => calls.Add("added after"));
            // After the throw, Remove and Add still take effect, and the next Emit calls only the
            // new handler.
            signal.Emit();
            Assert.Equal(new[] { "added after" }, calls);
        }

        // ------------------------------------------------------------------ logging

        [Fact]
        public void LogLevelDecidesWhatIsPrinted()
        {
            int built = 0;
            // Counts how many message strings were actually built, by wrapping every argument in
            // this local function.
            string Message(string text) { built++; return text; }
            // The log lines are read back from Console output, which Capture redirects.
            var output = Capture(() =>
            {
                Log.Info(Message("info"));
                SLog.Info(Message("slog info"));
                TLog.Info("Tag", Message("tlog info"));
                Log.Warning(Message("warn"));
                Log.WarningFormat("{0} of {1}", 2, 3);
                Log.Error(Message("err"));
            });
            // Info calls are dropped at warning level, their message not even built.
            Assert.Equal(2, built);
            // None of the warning or error texts contain "info", so this check catches a stray
            // line from any of the three info calls.
            Assert.DoesNotContain("info", output);
            // Lines are written as the level in square brackets, then the message.
            Assert.Contains("[Warning] warn", output);
            // WarningFormat fills {0} and {1} from its arguments.
            Assert.Contains("[Warning] 2 of 3", output);
            Assert.Contains("[Error] err", output);
        }

        // ------------------------------------------------------------------ bindable properties

        [Fact]
        public void BindablePropertySavesAndAnnouncesOnlyWhenAsked()
        {
            int stored = 0;
            bool exists = false;
            // The arguments are a setter, a getter, an "exists" check and a default; the two
            // locals act as the saved store.
            var prop = new IntProperty(v => { stored = v; exists = true; }, () => stored, () => exists, 7);
            var heard = new List<int>();
            int triggers = 0;
            prop.OnValueChanged.Add(v => heard.Add(v));
            prop.OnValueChangedTrigger.Add(() => triggers++);

            Assert.Equal(7, prop.value); // a missing value is filled with the default
            prop.Set(10);
            // The false flag stores 11 without announcing it.
            prop.Set(11, false);
            Assert.Equal(11, stored);
            // 11 + 5 = 16; Add returns the new value and announces it.
            Assert.Equal(16, prop.Add(5));
            Assert.Equal(new[] { 10, 16 }, heard);
            // Both signals fired the same two times, for 10 and 16; the silent Set counted on
            // neither.
            Assert.Equal(2, triggers);
        }

        [Fact]
        public void BindablePropertiesRefuseToGoBelowZero()
        {
            int count = 5;
            // A null "exists" check is accepted here.
            var ints = new IntProperty(v => count = v, () => count, null, 0);
            int heard = 0;
            ints.OnValueChanged.Add(v => heard++);
            // 5 − 8 would go below zero, so Sub returns false and leaves the store at 5; taking
            // exactly 5 down to 0 is allowed.
            Assert.False(ints.Sub(8));
            Assert.Equal(5, count);
            Assert.True(ints.Sub(5));
            Assert.Equal(0, count);

            HugeNum gold = HugeNum.Parse("2K");
            var golds = new HugeNumProperty(v => gold = v, () => gold);
            // 2000 − 2500 is refused the same way for HugeNum.
            Assert.False(golds.Sub(HugeNum.Parse("2.5K")));
            Assert.True(gold == HugeNum.Parse("2K"));
            // Only the successful Sub on the int property announced a change; the refused one did
            // not.
            Assert.Equal(1, heard);

            // Keyed amounts: a shortfall empties the slot and reports what could be taken.
            var stock = new Dictionary<int, HugeNum> { [1] = new HugeNum(3) };
            // The arguments are a contains check, a getter, a setter and a fallback for each key.
            var mats = new IndexHugeNumProperty<int>(stock.ContainsKey, i => stock[i], (i, v) => stock[i] = v, i => HugeNum.zero);
            // Without the out parameter a shortfall changes nothing.
            Assert.False(mats.Sub(1, new HugeNum(5)));
            Assert.True(stock[1] == new HugeNum(3));
            Assert.False(mats.Sub(1, new HugeNum(5), out var taken));
            // With the out parameter the 3 in stock are taken and reported even though the call
            // returns false, so the slot ends at zero.
            Assert.True(taken == new HugeNum(3) && stock[1].IsZero());
        }

        [Fact]
        public void IndexPropertyStoresTheFallbackForAMissingIndex()
        {
            var levels = new Dictionary<int, int>();
            // A missing key falls back to ten times the index.
            var prop = new IndexProperty<int, int>(levels.ContainsKey, i => levels[i], (i, v) => levels[i] = v, i => i * 10);
            var heard = new List<(int, int)>();
            prop.OnValueChanged.Add((i, v) => heard.Add((i, v)));
            Assert.Equal(20, prop.Get(2));
            // Reading a missing index writes its fallback into the store.
            Assert.Equal(20, levels[2]);
            prop.Set(2, 21, false);
            prop.Set(3, 31);
            // Storing the fallback in Get announced (2, 20), the silent Set(2, 21) announced
            // nothing, and Set(3, 31) announced normally.
            Assert.Equal(new[] { (2, 20), (3, 31) }, heard);
        }

        [Fact]
        public void DictionaryPropertyCountsAndReadsBackWhatItSaved()
        {
            string saved = null;
            // The whole dictionary is saved as one string through the given setter and getter.
            var counts = new DicIntIntProperty(v => saved = v, () => saved, () => saved != null);
            int triggers = 0;
            counts.OnValueChangedTrigger.Add(() => triggers++);
            counts.AddValue(1, 2);
            counts.AddValue(1, 3);
            counts.AddValue(4, 1);
            // Adding to key 1 sums 2 + 3 = 5, and each of the three calls fires the trigger.
            Assert.Equal(3, triggers);
            // A second property over the same string reads the saved dictionary back: key 1 holds
            // 5, and the total is 5 + 1 = 6.
            var reread = new DicIntIntProperty(v => saved = v, () => saved, () => saved != null);
            Assert.True(reread.TryGetValue(1, out int one) && one == 5);
            Assert.Equal(6, reread.TotalValue());
        }

        // ------------------------------------------------------------------ timers

        [Fact]
        public void CDTimerCountsDownOnTheFrameClockAndEndsOnce()
        {
            EngineHost.Reset();
            var go = new GameObject("CDTimer");
            var timer = go.AddComponent<CDTimer>();
            timer.text = go.AddComponent<TextMeshProUGUI>();
            timer.type = CDTimer.TimerType.t_mm_ss;
            int ends = 0;
            var seconds = new List<double>();
            timer.secondCB = s => seconds.Add(s);
            // SetSeconds reports the remaining time at once, so the first callback value is just
            // under or at 3.
            timer.SetSeconds(3, () => ends++);
            Assert.InRange(seconds[0], 2.99, 3.0);
            // Run turns seconds into frames: at time scale 1 this is ceil(1.5×56) = 84 frames, so
            // 3 s have not yet passed.
            GameBoot.Run(1.5f);
            Assert.Equal(0, ends);
            // After 3.5 s in total the timer has ended once and shows zero in mm:ss form.
            GameBoot.Run(2f);
            Assert.Equal(1, ends);
            Assert.Equal("00:00", timer.text.text);
            Assert.Equal(0, seconds[seconds.Count - 1]);
            // Further frames must not call the end callback a second time.
            GameBoot.Run(2f);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void CDTimerWithAnEndTimeAlreadyPastShowsZeroAndNeverEnds()
        {
            EngineHost.Reset();
            var go = new GameObject("CDTimer");
            var timer = go.AddComponent<CDTimer>();
            timer.text = go.AddComponent<TextMeshProUGUI>();
            timer.type = CDTimer.TimerType.t_hh_mm_ss;
            int ends = 0;
            // An end time 5 s in the past shows zero in hh:mm:ss form, and the end callback is
            // expected never to fire.
            timer.SetDateTime(DateTime.Now.AddSeconds(-5), () => ends++);
            GameBoot.Run(2f);
            Assert.Equal("00:00:00", timer.text.text);
            Assert.Equal(0, ends);
        }

        [Fact]
        public void TimerLabelCountsDownAndARestartReplacesTheRunningCount()
        {
            // The full reset also clears MonoPool and makes the CoroutineManager host again,
            // unlike the bare EngineHost.Reset used by the CDTimer tests.
            GameBoot.Reset();
            var go = new GameObject("TimerLable");
            go.AddComponent<TextMeshProUGUI>();
            var label = go.AddComponent<TimerLable>();
            label.timerType = TimerLable.TimerType.t_mm_ss;
            label.SetTime(100f);
            // The 2 s count replaces the 100 s one; the label shows 00:02 at once, not 01:40.
            label.SetTime(2f);
            Assert.Equal("00:02", label.text.text);
            GameBoot.Run(2.5f);
            Assert.Equal("00:00", label.text.text);
            // Still zero after 3 more seconds, which shows the replaced 100 s count is no longer
            // driving the label.
            GameBoot.Run(3f);
            Assert.Equal("00:00", label.text.text);
        }

        [Fact]
        public void AdBuffTimerLabelFollowsItsBuffAndStopsAtZero()
        {
            // A full boot is needed for DataManager and its AdBuffManager.
            GameBoot.Boot();
            var go = new GameObject("ADBuffTimerLabel");
            go.AddComponent<TextMeshProUGUI>();
            var label = go.AddComponent<ADBuffTimerLabel>();
            label.cdType = CDTimerType.AD_FC;
            var buffs = DataManager.Instance._sysBox.adBuffManager;
            // A few frames let the label start and read its buff before the first check.
            EngineHost.Step(5);
            Assert.Equal("00:00:00", label.text.text); // no buff yet
            buffs.AddBuff(CDTimerType.AD_WS, 30);         // another buff's change leaves it alone
            Assert.Equal("00:00:00", label.text.text);
            // Adding to the buff the label follows updates the text at once, without waiting for a
            // frame.
            buffs.AddBuff(CDTimerType.AD_FC, 2);
            Assert.Equal("00:00:02", label.text.text);
            GameBoot.Run(1f);
            buffs.AddBuff(CDTimerType.AD_FC, 2);         // restarted from what is left
            // About 1 s was left, so adding 2 gives roughly 3; the range allows either rounding.
            Assert.InRange(label.text.text, "00:00:02", "00:00:03");
            GameBoot.Run(3.5f);
            // 3.5 s outlasts the roughly 3 s left, so the buff reads 0 and the label stops at
            // zero.
            Assert.Equal(0, buffs.GetBuff(CDTimerType.AD_FC));
            Assert.Equal("00:00:00", label.text.text);
        }


        // ------------------------------------------------------------------ state machines

        private class Probe : IState<int>, IBaseState<List<string>, int>
        {
            /// <summary>
            /// One log records calls through both state interfaces, so both machines are checked
            /// against the same sequence; the overloads that take a context ignore it.
            /// </summary>
            private readonly List<string> _log;
            public Probe(int id, List<string> log) { StateId = id; _log = log; }
            public int StateId { get; }
            public int stateID => StateId;
            public void Enter() => _log.Add("enter" + StateId);
            public void Update() => _log.Add("update" + StateId);
            public void Exit() => _log.Add("exit" + StateId);
            public void Enter(List<string> t) => Enter();
            public void Update(List<string> t) => Update();
            public void Exit(List<string> t) => Exit();
        }

        [Fact]
        public void StateMachinesExitTheOldStateBeforeEnteringTheNewOne()
        {
            var log = new List<string>();
            var fsm = new FSMStateMachine<int>();
            // RegisterState returns the machine, and so does ChangeState, which lets calls be
            // chained as below.
            fsm.RegisterState(new Probe(1, log)).RegisterState(new Probe(2, log));
            fsm.ChangeState(1).Update();
            fsm.ChangeState(2).Update();
            Assert.Equal(new[] { "enter1", "update1", "exit1", "enter2", "update2" }, log);
            Assert.Equal(2, fsm.currentStateId);

            log.Clear();
            // This machine takes each state's id when it is registered, and ChangeState reports
            // success as a bool.
            var sm = new StateMachine<List<string>, Probe, int>();
            sm.RegisterState(new Probe(1, log), 1);
            sm.RegisterState(new Probe(2, log), 2);
            Assert.True(sm.ChangeState(log, 1));
            sm.Update(log);
            Assert.True(sm.ChangeState(log, 2));
            sm.Update(log);
            Assert.Equal(new[] { "enter1", "update1", "exit1", "enter2", "update2" }, log);
        }

        [Fact]
        public void StateMachinesOnAnUnknownOrTheSameState()
        {
            var log = new List<string>();
            var sm = new StateMachine<List<string>, Probe, int>();
            sm.RegisterState(new Probe(1, log), 1);
            sm.ChangeState(log, 1);
            Assert.False(sm.ChangeState(log, 1)); // the running state is not entered twice
            Assert.False(sm.ChangeState(log, 9)); // an unknown one leaves it running
            sm.Update(log);
            // State 1 was entered only once, and the refused changes did not stop its Update.
            Assert.Equal(new[] { "enter1", "update1" }, log);

            log.Clear();
            var fsm = new FSMStateMachine<int>();
            fsm.RegisterState(new Probe(1, log));
            // Unlike the other machine, changing to the state that is already running exits it and
            // enters it again.
            fsm.ChangeState(1).ChangeState(1);
            var output = Capture(() => fsm.ChangeState(9).Update());
            // Trace: enter1; then exit1, enter1 for the repeated change; then exit1 for the
            // unknown id. The Update after that logged nothing, and the unknown id wrote an error
            // line.
            Assert.Equal(new[] { "enter1", "exit1", "enter1", "exit1" }, log);
            Assert.Contains("[Error]", output);
        }

        // ------------------------------------------------------------------ tables

        [Fact]
        public void TableLooksUpRowsByLevelIndexAndCircularId()
        {
            // Loads the table asset from Resources.
            var table = Resources.Load<FishPondTable>("SOCSVTable/FishPondTable");
            int len = table.GetInfoLen();
            Assert.True(len >= 2);
            for (int lv = 1; lv <= len; lv++)
            {
                var row = table.GetInfoByLv(lv);
                Assert.Equal(lv, row.level);
                Assert.Same(row, table.GetInfoByIndex(lv - 1));
                Assert.Same(row, table.GetInfoByID(lv));
                // GetInfoByID_Cir wraps ids past the last row: with 5 rows, ids 7 and 12 both give
                // the level 2 row.
                Assert.Same(row, table.GetInfoByID_Cir(lv + len));
                Assert.Same(row, table.GetInfoByID_Cir(lv + 2 * len));
            }
        }

        [Fact]
        public void TableLookUpOutsideItsRowsLogsAndGivesNothing()
        {
            // A table built in memory with two rows, levels 1 and 2.
            var table = ScriptableObject.CreateInstance<FishPondTable>();
            table.infos = new[] { new FishPondInfo { level = 1 }, new FishPondInfo { level = 2 } };
            string output = Capture(() =>
            {
                Assert.Null(table.GetInfoByLv(3));
                Assert.Null(table.GetInfoByLv(0));
                Assert.Null(table.GetInfoByIndex(2));
            });
            // Splitting on the tag gives one more piece than there are tags, so 3 means one error
            // per bad lookup: level 3, level 0 and index 2.
            Assert.Equal(3, output.Split("[Error]").Length - 1);
            table.infos = null;
            // With no rows at all the length reads as −1, and lookups log an error and return
            // null.
            Assert.Equal(-1, table.GetInfoLen());
            Assert.Contains("[Error]", Capture(() => Assert.Null(table.GetInfoByLv(1))));
        }

        // ------------------------------------------------------------------ pools

        [Fact]
        public void PoolHandsBackWhatWasGivenBack()
        {
            EngineHost.Reset();
            var inits = new List<bool>();
            var deactivated = new List<object>();
            // The init callback's bool is true for a newly made object and false for a reused one;
            // the last callback runs when an object is given back.
            var pool = new ObjectPoolV2<object>(4, true, () => new object(), (o, first) => inits.Add(first), null, o => deactivated.Add(o));
            var first = pool.GetOrCreate();
            pool.Reclaim(first);
            // Reclaim calls the deactivate callback right away, before the object is stored.
            Assert.Same(first, deactivated[0]);
            Assert.Equal(1, pool.PoolSize);
            // Two frames pass first, because an object given back is not handed out again until
            // the frame after next.
            EngineHost.Step(2);
            Assert.Same(first, pool.GetOrCreate());
            Assert.Equal(new[] { true, false }, inits);

            // The reset callback clears the list, so the reused list comes back empty.
            var wrapped = new ObjectPool<List<int>>(4, false, () => new List<int>(), l => l.Clear());
            var list = wrapped.GetOrCreate();
            list.Add(1);
            wrapped.Reclaim(list);
            EngineHost.Step(2);
            var again = wrapped.GetOrCreate();
            Assert.Same(list, again);
            Assert.Empty(again);

            var pooled = ListPool<int>.Create();
            pooled.Add(5);
            var kept = pooled;
            // Release takes the variable by ref and sets it to null, so the caller cannot keep
            // using a pooled list.
            ListPool<int>.Release(ref pooled);
            Assert.Null(pooled);
            // Create returns the same released list, now empty.
            Assert.Same(kept, ListPool<int>.Create());
            Assert.Empty(kept);
        }

        [Fact]
        public void PoolKeepsFreshReturnsBackAndDestroysWhatItHasNoRoomFor()
        {
            EngineHost.Reset();
            var destroyed = new List<object>();
            // With room for one object, the callback in this position receives the objects the
            // pool cannot keep.
            var pool = new ObjectPoolV2<object>(1, false, () => new object(), null, o => destroyed.Add(o));
            var a = pool.GetOrCreate();
            var b = pool.GetOrCreate();
            pool.Reclaim(a);
            pool.Reclaim(b);
            // a fills the single slot, so b has no room and goes to the callback.
            Assert.Equal(new[] { b }, destroyed);
            // Given back this frame: not handed out again until the frame after next.
            Assert.NotSame(a, pool.GetOrCreate());
            EngineHost.Step(2);
            // Two frames later a is handed out again.
            Assert.Same(a, pool.GetOrCreate());
        }

        // ------------------------------------------------------------------ helpers

        internal static string Capture(Action action)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, even when an
            // assert inside the action throws.
            var old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }
    }
}
