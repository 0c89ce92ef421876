using System;
using System.Linq;
using DORLABEX.Math;
using DORLABEX.UI;
using FishIdle;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Offline reward, the guide, building zones, settings, audio and the loading overlay.</summary>
    public class PanelsAndGuideTests
    {
        static bool IsOpen<T>() where T : Component
        {
            // Find includes inactive objects, so a view that exists but is hidden counts as
            // closed, not as missing.
            var view = GameBoot.Find<T>();
            return view != null && view.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Reads PD afresh on each call, so it follows a reboot.
        /// </summary>
        static GD_State Step(GD_Step step) => GameBoot.PD.GD_Step.Get(step);

        static float Volume()
        {
            // The mixer's MasterVolume as these tests compare it: 0 when audible, -80 when muted.
            GameBoot.Find<AudioMgr>()._audioMixer.GetFloat("MasterVolume", out float v);
            return v;
        }

        /// <summary>Boots, saves a logout time <paramref name="secondsAway"/> back, and boots again on that save.</summary>
        static void BootAfterAway(float secondsAway)
        {
            string path = GameBoot.Boot();
            // The logout time is stored as a DateTime string and written at once, because the
            // second Boot unloads the world and reads only what is on disk.
            GameBoot.PD.logoutTime.Set(DateTime.Now.AddSeconds(-secondsAway).ToString());
            GameBoot.PD.WriteToFile();
            GameBoot.Boot(path);
        }

        /// <summary>
        /// The tests multiply these spans by earn speed, the same way they multiply the 3600
        /// seconds away.
        /// </summary>
        static PanelConf.UIOfflineConf OfflineConf => DataManager.Instance.panelConf.m_UIOfflineConfig;

        /// <summary>
        /// The factory's gold per second, read from the rebooted world's controller; multiplied by
        /// the seconds away, it gives the offline reward.
        /// </summary>
        static HugeNum EarnSpeed => GameBoot.Find<BrivaRioController>().FactoryEarnSpeed();

        /// <summary>The engine's trigger messages, as the physics step sends them to the zone.</summary>
        static void Trigger(TriggerEventBase zone, string message, Collider other) => GameBoot.Trigger(zone, message, other);

        /// <summary>
        /// The player's collider, passed as the other collider in trigger messages; zones check its
        /// layer.
        /// </summary>
        static Collider PlayerBody => GameBoot.Find<PlayerCtr>().GetComponent<Collider>();

        // ------------------------------------------------------------ offline reward

        [Fact]
        public void OfflineRewardPaysTheFactorysEarningsForTheTimeAway()
        {
            BootAfterAway(3600);
            Assert.True(IsOpen<UIOffline_V>());
            float span = GameBoot.PD.offlineTotalTime.value;
            // offlineTotalTime is in seconds; up to 60 s beyond the hour are allowed for the time
            // the boots themselves take.
            Assert.InRange(span, 3600f, 3660f);
            // Nothing is paid before the tap.
            Assert.True(GameBoot.PD.goldCount.value == HugeNum.zero);
            Assert.Matches(@"\d\d:\d\d:\d\d$", GameBoot.Find<UIOffline_V>().refInfo.text);   // the time away

            MainScene.OpenPanel<UIMain_V>();   // the HUD the gold icons fly to
            GameBoot.Find<UIOffline_V>().refBT_Close.button.onClick.Invoke();
            Assert.False(IsOpen<UIOffline_V>());   // one tap pays once and closes

            // The reward is read at the opening, a moment before the span shown (both from the same clock).
            HugeNum gold = GameBoot.PD.goldCount.value;
            // With a speed of 2 and a span of 3605, the gold has to lie between 7200 and 7210.
            Assert.True(gold >= EarnSpeed * 3600 && gold <= EarnSpeed * span);
        }

        [Fact]
        public void OfflineRewardNeedsTheMinimumTimeIsCappedAtTheMaximumAndTheAdDoublesIt()
        {
            // Half the minimum span opens no panel.
            BootAfterAway(OfflineConf.m_MinSpan / 2);
            Assert.False(IsOpen<UIOffline_V>());

            BootAfterAway(OfflineConf.m_MaxSpan * 3);
            Assert.True(IsOpen<UIOffline_V>());
            MainScene.OpenPanel<UIMain_V>();
            // Read before the tap: speed × maximum span, the capped reward for three times that
            // span away.
            HugeNum capped = EarnSpeed * OfflineConf.m_MaxSpan;
            var view = GameBoot.Find<UIOffline_V>();
            view.refBT_GetReward.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineHost.Step(80);   // the rewarded video plays and closes with its reward
            // Twice the cap: with a speed of 10 and a cap of 7200 s, that is 144000 gold.
            Assert.True(GameBoot.PD.goldCount.value == capped * 2);
            Assert.False(IsOpen<UIOffline_V>());
        }

        // ------------------------------------------------------------ guide

        [Fact]
        public void GuideStepOneEndsAtTheFirstTouchAndStepTwoWaits()
        {
            GameBoot.Boot();
            // A fresh boot puts step one into Guiding.
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S1_Input));
            var joystick = GameBoot.Find<CustomFloatingJoystick>();
            joystick.OnPointerDown(new PointerEventData());
            joystick.OnPointerUp(new PointerEventData());
            Assert.Equal(GD_State.Over, Step(GD_Step.S1_Input));
            // Down then up: the first touch ends step one, and step two only waits for its own
            // start.
            Assert.Equal(GD_State.Wait, Step(GD_Step.S2_PushFish));
        }

        [Fact]
        public void GuideStepsFollowTheGameEventsInOrderAndStepFiveEndsTheGuide()
        {
            GameBoot.Boot();
            var pd = GameBoot.PD;
            // A press alone ends step one; no release is needed.
            GameBoot.Find<CustomFloatingJoystick>().OnPointerDown(new PointerEventData());

            // Step 2 starts when the hold is full and ends 3 s after the catch is pushed ashore at the factory's icon
            // (seen past the icons' hold of 5 s from the start); step 3 is not taken.
            pd.Boat_Fish.Set(GameBoot.Find<MgrSO>().GetTable<BoatWeaponTable>().GetCurMaxWareHouse());
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S2_PushFish));
            GameBoot.Run(5f);
            GameBoot.Trigger(GameBoot.Find<BuildingIconTrigger>(), "OnBecameVisible");
            GameBoot.Run(2.5f);
            // 2.5 s after the push is short of the 3 s, so step two still guides; one more second
            // passes it.
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S2_PushFish));
            GameBoot.Run(1f);
            Assert.Equal(GD_State.Over, Step(GD_Step.S2_PushFish));
            // The push ashore emptied the hold.
            Assert.True(pd.Boat_Fish.value.IsZero());
            Assert.Equal(GD_State.NotStep, Step(GD_Step.S3_Sell));
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S4_Land));

            // Going ashore ends step 4; step 5 guides on land.
            GameBoot.Find<BrivaRioController>().OnSwichPlayerPos(false);
            Assert.Equal(GD_State.Over, Step(GD_Step.S4_Land));
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S5_BoatWeapon));
            // Step four ending does not end the guide as a whole.
            Assert.False(pd.GD_Over.value);

            // Step 5 ends 3 s after the weapon panel was opened and closed, which ends the guide.
            GameBoot.Run(2.5f);
            MainScene.OpenPanel<UIBoatWeapon_V>();
            MainScene.ClosePanel<UIBoatWeapon_V>();
            // Opening and closing the panel at once starts the 3 s count, and 3.1 s gets past it.
            GameBoot.Run(3.1f);
            Assert.Equal(GD_State.Over, Step(GD_Step.S5_BoatWeapon));
            // Ending the guide at step five leaves step six waiting, not guiding.
            Assert.Equal(GD_State.Wait, Step(GD_Step.S6_PondHouse));
            Assert.True(pd.GD_Over.value);
            Assert.True(IsOpen<UIGuideEnd_V>());
        }

        [Fact]
        public void GuideBackCloseAndOpenCommands()
        {
            GameBoot.Boot();
            var pd = GameBoot.PD;
            new CMD_GUIDE_Back().Execute();   // nothing before the first step
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S1_Input));

            GameBoot.Find<CustomFloatingJoystick>().OnPointerDown(new PointerEventData());
            new CMD_GUIDE_Back().Execute();
            Assert.Equal(GD_State.NotStep, Step(GD_Step.S2_PushFish));
            // Back after step one undoes it: step two returns to NotStep and step one to Guiding.
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S1_Input));

            new CMD_GUIDE_Close().Execute();
            Assert.True(pd.GD_Over.value);
            // Close sets GD_Over and puts every step into None.
            Assert.All(Enum.GetValues<GD_Step>(), s => Assert.Equal(GD_State.None, Step(s)));

            new CMD_GUIDE_Open().Execute();
            Assert.False(pd.GD_Over.value);
            Assert.Equal(GD_State.Guiding, Step(GD_Step.S1_Input));
            // Open restarts the guide from step one and puts every other step into NotStep.
            Assert.All(Enum.GetValues<GD_Step>().Where(s => s != GD_Step.S1_Input), s => Assert.Equal(GD_State.NotStep, Step(s)));
        }

        // ------------------------------------------------------------ building zones

        [Theory]
        [InlineData(Building_Type.PondCtrRoom, typeof(UIHouse_V))]
        [InlineData(Building_Type.Skin, typeof(UISkin_V))]
        [InlineData(Building_Type.BoatWeapon, typeof(UIBoatWeapon_V))]
        [InlineData(Building_Type.Factory, typeof(UIFactory_V))]
        [InlineData(Building_Type.FreighterStation, typeof(UIFreighter_V))]
        public void AZoneOpensItsPanelWhenThePlayerStopsInsideAndClosesItOnExit(Building_Type building, Type panel)
        {
            GameBoot.Boot();
            // The zone is looked up by building type in the static uiTriggerDic.
            var zone = UITrigger.uiTriggerDic[building];
            bool Open() => UnityEngine.Object.FindObjectOfType(panel) != null;   // a closed view is inactive
            // The joystick has not been pressed since the boot, so the rule that it must be
            // released is already met.
            Trigger(zone, "OnTriggerEnter", PlayerBody);
            Trigger(zone, "OnTriggerStay", PlayerBody);
            Assert.True(Open());
            Trigger(zone, "OnTriggerExit", PlayerBody);
            Assert.False(Open());
        }

        [Fact]
        public void AZoneWaitsForTheReleasedJoystickTakesOnlyItsLayerOpensOncePerStayAndNotWhenDisabled()
        {
            GameBoot.Boot();
            var zone = UITrigger.uiTriggerDic[Building_Type.PondCtrRoom];
            var joystick = GameBoot.Find<CustomFloatingJoystick>();

            joystick.OnPointerDown(new PointerEventData());
            Trigger(zone, "OnTriggerStay", PlayerBody);
            // While the joystick is held the player has not stopped, so a stay opens nothing.
            Assert.False(IsOpen<UIHouse_V>());
            joystick.OnPointerUp(new PointerEventData());

            // A collider on the Boat layer is not the player's, and the zone ignores it.
            var other = new GameObject("Boat body", typeof(SphereCollider)) { layer = LayerMask.NameToLayer("Boat") };
            Trigger(zone, "OnTriggerStay", other.GetComponent<Collider>());
            Assert.False(IsOpen<UIHouse_V>());

            Trigger(zone, "OnTriggerStay", PlayerBody);
            Assert.True(IsOpen<UIHouse_V>());
            MainScene.ClosePanel<UIHouse_V>();
            Trigger(zone, "OnTriggerStay", PlayerBody);   // still the same stay
            // Once closed, the panel stays shut for the rest of that stay; only an exit makes the
            // zone ready again.
            Assert.False(IsOpen<UIHouse_V>());
            Trigger(zone, "OnTriggerExit", PlayerBody);

            GameBoot.Find<GuideManager>().CloseUITrigger(Building_Type.PondCtrRoom);
            // A zone disabled through the guide manager opens nothing; after OpenUITrigger a Stay
            // alone, with no Enter, opens the panel again.
            Trigger(zone, "OnTriggerStay", PlayerBody);
            Assert.False(IsOpen<UIHouse_V>());
            GameBoot.Find<GuideManager>().OpenUITrigger(Building_Type.PondCtrRoom);
            Trigger(zone, "OnTriggerStay", PlayerBody);
            Assert.True(IsOpen<UIHouse_V>());
        }

        // ------------------------------------------------------------ settings

        static UISet_V OpenSettings()
        {
            // The settings button sits on the HUD, so the HUD is opened first.
            MainScene.OpenPanel<UIMain_V>();
            GameBoot.Find<UIMain_V>().refSetIcon.button.onClick.Invoke();
            return GameBoot.Find<UISet_V>();
        }

        [Fact]
        public void SettingsSwitchMusicAndVibrationInThePlayerDataAndMuteTheMixer()
        {
            GameBoot.Boot();
            var pd = GameBoot.PD;
            var set = OpenSettings();
            Assert.True(IsOpen<UISet_V>());
            Assert.True(set.refTogMusic.isOn);
            // A fresh save has music and vibration switched on.
            Assert.True(set.refTogVibrator.isOn);

            set.refTogMusic.isOn = false;
            set.refTogVibrator.isOn = false;
            Assert.False(pd.Switch_Music.value);
            Assert.False(pd.Switch_Vibrator.value);
            // Setting isOn runs the toggles' handlers at once, which write PlayerData and mute the
            // mixer to -80.
            Assert.Equal(-80f, Volume());

            set.refTogMusic.isOn = true;
            Assert.True(pd.Switch_Music.value);
            Assert.Equal(0f, Volume());

            EngineHost.Step(1);
            // The close button is found by its child name, BT_Close.
            set.transform.Find("BT_Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.False(IsOpen<UISet_V>());
        }

        [Fact]
        public void SettingsLanguageButtonSwitchesTheLanguageAndFiresOnLanguageChanged()
        {
            GameBoot.Boot();
            // The boot starts in English, so the button offered is the Chinese one.
            LocalizationManager.CurrentLanguage = "English";
            int changes = 0;
            void Count() => changes++;
            GlobalEvent.OnLanguageChanged.Add(Count);
            try
            {
                var set = OpenSettings();
                Assert.True(set.refChineseBtn.gameObject.activeSelf);   // the other language is offered
                Assert.False(set.refEnglishBtn.gameObject.activeSelf);

                set.refChineseBtn.button.onClick.Invoke();
                Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
                Assert.Equal(1, changes);
                Assert.True(set.refEnglishBtn.gameObject.activeSelf);
                Assert.False(set.refChineseBtn.gameObject.activeSelf);

                set.refEnglishBtn.button.onClick.Invoke();
                Assert.Equal("English", LocalizationManager.CurrentLanguage);
                Assert.Equal(2, changes);

                // The option is picked by its text rather than by a fixed index.
                set.refLauguageDp.value = set.refLauguageDp.options.FindIndex(o => o.text == "中文");
                Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
            }
            finally
            {
                GlobalEvent.OnLanguageChanged.Remove(Count);
                // Both are statics, so they are restored whatever failed.
                LocalizationManager.CurrentLanguage = "English";
            }
        }

        // ------------------------------------------------------------ audio

        [Fact]
        public void AudioPlaysTheBgmAndSoundsThroughItsPool()
        {
            GameBoot.Boot();
            var audio = GameBoot.Find<AudioMgr>();
            Assert.True(audio.audioSource_BGM.isPlaying);
            Assert.True(audio.audioSource_BGM.loop);
            Assert.Equal("bgm", audio.audioSource_BGM.clip.name);
            // The background music starts on boot, looping, at full volume.
            Assert.Equal(0f, Volume());

            audio.Play(FishIdle.AudioType.ClickButton);
            // A click sound starts exactly one pooled AudioObject under the manager.
            Assert.Single(audio.GetComponentsInChildren<AudioObject>(), o => o.playStarted);
        }

        [Fact]
        public void AudioThrottlesRapidHitsAndASavedMusicSwitchMutesTheNextBoot()
        {
            string path = GameBoot.Boot();
            var audio = GameBoot.Find<AudioMgr>();
            audio.Play(FishIdle.AudioType.hitFish);
            audio.Play(FishIdle.AudioType.hitFish);
            // A second hit in the same frame is dropped, so only one object has started.
            Assert.Equal(1, audio.GetComponentsInChildren<AudioObject>().Count(o => o.playStarted));
            GameBoot.Run(0.1f);
            audio.Play(FishIdle.AudioType.hitFish);
            // After 0.1 s, which at timeScale 1 is ceil(5.6) = 6 frames, a hit plays again and
            // starts in the current frame.
            Assert.Contains(audio.GetComponentsInChildren<AudioObject>(), o => o.playStarted && o.playStartTime == Time.unscaledTime);

            GameBoot.PD.Switch_Music.Set(false);
            GameBoot.PD.WriteToFile();
            GameBoot.Boot(path);
            // The music switch turned off is saved and read by the next boot, which mutes the
            // mixer.
            Assert.Equal(-80f, Volume());
            GameBoot.Find<AudioMgr>().CancelMute();   // after an ad: the player's own setting again
            // CancelMute keeps -80 because the player's music switch is off.
            Assert.Equal(-80f, Volume());
        }

        // ------------------------------------------------------------ loading overlay

        [Fact]
        public void LoadingOverlayShowsAndClosesAfterPointEightSeconds()
        {
            GameBoot.Boot();
            GlobalEvent.ShowLoadingEvent.Emit();
            Assert.True(IsOpen<UILoading_V>());
            GameBoot.Run(0.7f);
            // 0.7 s is ceil(39.2) = 40 frames, and the overlay is still shown.
            Assert.True(IsOpen<UILoading_V>());
            GameBoot.Run(0.15f);
            // 0.15 s more adds ceil(8.4) = 9 frames, 49 in all, which passes 0.8 s, and the
            // overlay closes.
            Assert.False(IsOpen<UILoading_V>());
        }
    }
}
