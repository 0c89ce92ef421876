// Builds the game's scenes in code, as the engine loads them from its build list.
using System;
using System.Collections.Generic;
using DORLABEX.UI;
using FishIdle;
using FishIdle.Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using static UnityEngine.Object;

namespace Example
{
    public static class SceneBuilder
    {
        /// <summary>Registers both scenes and loads "LauncherScene"; its Launcher loads "MainScene".</summary>
        public static void Boot()
        {
            EngineHost.RegisterScene("LauncherScene", BuildLauncherScene);
            EngineHost.RegisterScene("MainScene", BuildMainScene);
            EngineHost.LoadScene("LauncherScene");
        }

        public static void BuildLauncherScene()
        {
            var go = new GameObject("Launcher");
            var launcher = go.AddComponent<Launcher>();
            launcher.canvasGroupBg = new GameObject("Bg").AddComponent<CanvasGroup>();
            launcher.canvasGroupBg.transform.SetParent(go.transform);
            launcher.actionDuration = 0.3f;
        }

        /// <summary>The objects of "MainScene" in the boot order: the engine wakes them in this order once the builder returns.</summary>
        public static void BuildMainScene()
        {
            var all = new List<GameObject>();
            GameObject Make(string name, Transform parent, params Type[] components)
            {
                var go = new GameObject(name);
                if (parent != null) go.transform.SetParent(parent, false);
                foreach (var t in components) go.AddComponent(t);
                all.Add(go);
                return go;
            }

            var mainScene = Make("MainScene", null, typeof(MainScene));
            var gameRoot = Make("GameRoot", null, typeof(GameRoot));
            // The UI director sits on the master canvas, with the UI camera and the world-to-UI layer beside the views.
            // Its own root after GameRoot: the views on it (the HUD's SysBase parts) wake after GameRoot.Awake, as the
            // game's execution order has it; MainScene finds it with GetUIDirector.
            var director = Make("UIDirector", null, typeof(RectTransform), typeof(Canvas), typeof(UIDirector)).GetComponent<UIDirector>();
            var canvas = director.viewMasterCanvas = director.GetComponent<Canvas>();
            var uiCamera = Make("UICamera", director.transform, typeof(Camera));
            uiCamera.tag = "UICamera";
            canvas.worldCamera = uiCamera.GetComponent<Camera>();
            Make("UIWorld2UI_V", director.transform, typeof(RectTransform));
            // The main HUD sits on the master canvas in the scene, shown from the start.
            Instantiate(Resources.Load<GameObject>("DLGUI/UIMain_V"), director.transform).name = "UIMain_V";

            var camera = Make("Main Camera", gameRoot.transform, typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 60f, -45f);
            camera.transform.LookAt(Vector3.zero);
            var mgrSo = Make("MgrSO", null, typeof(MgrSO)).GetComponent<MgrSO>();
            mgrSo.csvTablesSo = Resources.Load<TotalCSVTablesSO>(nameof(TotalCSVTablesSO));
            mgrSo.totalAssetSo = Resources.Load<TotalAssetSO>(nameof(TotalAssetSO));
            mgrSo.totalConfSO = Resources.Load<TotalConfSO>(nameof(TotalConfSO));

            foreach (var t in new[] { typeof(PlayerData), typeof(AdBuffManager), typeof(MgrBuff), typeof(FishMananger),
                         typeof(BrivaRioController), typeof(CinemachineCtr), typeof(BoatCtr), typeof(PlayerCtr),
                         typeof(FishingBarMgr), typeof(AudioMgr), typeof(GuideManager) })
                Make(t.Name, null, t);
            Make("Player", FindObjectOfType<PlayerCtr>().transform, typeof(Animator));
            // The player walks into the building zones with its collider on the layer "Player".
            FindObjectOfType<PlayerCtr>().gameObject.layer = LayerMask.NameToLayer("Player");
            FindObjectOfType<PlayerCtr>().gameObject.AddComponent<SphereCollider>();
            Make(nameof(CustomFloatingJoystick), canvas.transform, typeof(RectTransform), typeof(CustomFloatingJoystick));
            Make("BoatStopPoint", null).tag = "BoatStopPoint";

            var factory = Make("Factory", null, typeof(WorkInfoRefs), typeof(FactoryWorkCtr), typeof(FactoryModelCtr));
            // The factory's building icon: the dock coming into view (the engine's OnBecameVisible) unloads the boat.
            Make("FactoryIcon", factory.transform, typeof(SpriteRenderer), typeof(BuildingIconTrigger))
                .GetComponent<BuildingIconTrigger>().buildingType = Building_Type.Factory;
            for (int id = 1; id <= 3; id++)
            {
                var ws = Make("WorkShop" + id, null, typeof(WorkInfoRefs), typeof(WSWorkCtr));
                ws.GetComponent<WSWorkCtr>().ws_id = id;
                // The workshop's lock tip: its unlock button shows while the player stands in the workshop's zone.
                var lockTip = Make("WSLockTip", ws.transform, typeof(WSLockTip)).GetComponent<WSLockTip>();
                lockTip.wsid = id;
                var tip = Make("Tip", lockTip.transform, typeof(WSLockTipTriggerLisenter));
                var unlockBtn = Make("UnlockBtn", tip.transform, typeof(UnityEngine.UI.Button), typeof(UIButtonProxy), typeof(UpgradeBtn)).GetComponent<UpgradeBtn>();
                unlockBtn.btn = unlockBtn.GetComponent<UnityEngine.UI.Button>();
                unlockBtn.uiBtn = unlockBtn.GetComponent<UIButtonProxy>();
            }
            // A zone for each building whose panel UITrigger opens (Player, Freighter and LandPos are icon markers, not zones).
            foreach (var type in new[] { Building_Type.BoatWeapon, Building_Type.Factory, Building_Type.FreighterStation, Building_Type.PondCtrRoom,
                         Building_Type.Skin, Building_Type.WorkShop1, Building_Type.WorkShop2, Building_Type.WorkShop3 })
            {
                var trigger = Make("Trigger_" + type, null, typeof(BoxCollider), typeof(UITrigger)).GetComponent<UITrigger>();
                trigger.m_BuildingType = type;
                trigger.layerMask = 1 << LayerMask.NameToLayer("Player");
            }
            // The boat is a rigid body with its collider on the layer "Boat"; its drag stops it once the stick is released.
            var boat = FindObjectOfType<BoatCtr>().gameObject;
            boat.AddComponent<Rigidbody>().drag = 2f;
            boat.AddComponent<BoxCollider>();
            boat.layer = LayerMask.NameToLayer("Boat");
            // The player's walking settings, an asset the scene references.
            FindObjectOfType<PlayerCtr>().conf = Resources.Load<PlayerCtrConf>("SOConf/PlayerCtrConf");
            var landTrigger = Make("BoatLandTrigger", null, typeof(BoxCollider), typeof(BoatLandTrigger)).GetComponent<BoatLandTrigger>();
            landTrigger.boatLayerMask = LayerMask.GetMask("Boat");
            landTrigger.playerLayerMask = LayerMask.GetMask("Player");
            // The boat's weapon, sized by its Range, with the trigger zone that hits fish.
            var weapon = Make("BoatWeapon", boat.transform, typeof(SphereCollider), typeof(WeaponCtr), typeof(BoatWeaponSizeCtr));
            Make("WeaponTrigger", weapon.transform, typeof(SphereCollider), typeof(TriggerEventBase))
                .GetComponent<TriggerEventBase>().layerMask = LayerMask.GetMask("Fish");
            // The x2 buttons over the factory, the workshops and the freighter (world-to-UI layer), each opening the ad buff panel.
            foreach (var cd in new[] { CDTimerType.AD_FC, CDTimerType.AD_WS, CDTimerType.AD_Freighter })
                Make("ADDoubleBtn_" + cd, director.transform.Find("UIWorld2UI_V"), typeof(RectTransform), typeof(UnityEngine.UI.Button), typeof(UIButtonProxy), typeof(ADDoubleBtn))
                    .GetComponent<ADDoubleBtn>()._timerType = cd;
            foreach (var t in new[] { typeof(GuideStep1_Input), typeof(GuideStep2_PushFish), typeof(GuideStep3_Sell),
                         typeof(GuideStep4_Land), typeof(GuideStep5_BoatWeapon), typeof(GuideStep6_PondHouse), typeof(GuideStep7_WorkShop) })
                Make(t.Name, null, t);
            // The guide's markers, found by step and tag (each hides itself in Awake until its step shows it).
            foreach (var (step, info) in new[] { (GD_Step.S1_Input, "input"), (GD_Step.S2_PushFish, "aim"), (GD_Step.S3_Sell, "aim"),
                         (GD_Step.S4_Land, "aim"), (GD_Step.S4_Land, "locker"), (GD_Step.S5_BoatWeapon, "aim"), (GD_Step.S6_PondHouse, "aim"),
                         (GD_Step.S7_WorkShop, "aim") })
            {
                var target = Make($"GuideTarget_{step}_{info}", null, typeof(GuideTarget)).GetComponent<GuideTarget>();
                target.Step = step;
                target.mInfo = info;
            }
            // The cheat door: the panel (its first child the password prompt) and the two corner buttons, on the master canvas.
            var cheatPanel = Make("CheatPanel", canvas.transform, typeof(RectTransform), typeof(CheatPanel)).GetComponent<CheatPanel>();
            var prompt = Make("Container", cheatPanel.transform, typeof(RectTransform));
            cheatPanel.inputField = Make("InputField", prompt.transform, typeof(RectTransform), typeof(TMPro.TMP_InputField)).GetComponent<TMPro.TMP_InputField>();
            Make("OkBtn", prompt.transform, typeof(RectTransform), typeof(UnityEngine.UI.Button));
            for (int id = 1; id <= 2; id++)
                Make("CheatBtn" + id, canvas.transform, typeof(RectTransform), typeof(CheatBtn)).GetComponent<CheatBtn>().btnId = id;

            foreach (var go in all.ToArray()) EngineHost.FillPlaceholders(go);

            // The factory model: its two segment bars, the drop point its jump follows, and the work animation
            // (a scene tween with the id "fc_workonce" in the engine).
            var model = factory.GetComponent<FactoryModelCtr>();
            foreach (var bar in new[] { model.slider1, model.slider2 })
                for (int i = 0; i < 5; i++) bar.barGos.Add(Make("Segment" + i, bar.transform));
            model.endPos.AddSource(new ConstraintSource { sourceTransform = model.slider2.transform, weight = 1f });
            factory.transform.DOScale(1.1f, 0.25f).SetLoops(2, LoopType.Yoyo).SetId("fc_workonce").SetAutoKill(false).Pause();
        }
    }
}
