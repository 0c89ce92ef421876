/*
 * Builds an in-game debug console that edits player data, guide progress, spawn settings and
 * render options. A password prompt gates it: Start hides the first child, the ShowCheatDoor event
 * shows it again, and OnClick compares the input with PW before ShowCheat opens the console with
 * ViewFunc as its layout callback. ViewFunc declares each control through the CCUIBuilder and
 * wires it to a command object, a DataManager field or a static setting on GameUtility, GameLoop
 * or AdService. The slider helpers map a 0..1 slider ratio onto a min..max range in both
 * directions. The toggle helpers find scene objects by fixed paths to read and change them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DORLABEX.Advertisement;
using DORLABEX.Cheating;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.UI;
using DORLABEX.Util;
using DORLABEX.Util.Exts;
using FishIdle.Game;
using FishIdle.UI;
using FishIdle.Game.MsgCenter.CMD;
using OmniSARTechnologies.LiteFPSCounter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class CheatPanel : MonoBehaviour
    {
        /// <summary>
        /// Password prompt, taken from the first child in Start. It stays null when this object has
        /// no children, and OnShowEvent then opens the console without a password.
        /// </summary>
        GameObject container;
        public TMP_InputField inputField;


        private void Awake()
        {
            // The true argument includes inactive children, so the field is found even though
            // Start hides the prompt.
            inputField = GetComponentInChildren<TMP_InputField>(true);

            // Only the first Button found, inactive ones included, is wired to OnClick.
            var btn = GetComponentInChildren<Button>(true);
            if (btn)
                btn.onClick.AddListener(OnClick);
        }

        private void Start()
        {
            // Hiding the prompt here keeps it closed until ShowCheatDoor fires.
            if (container == null && transform.childCount > 0)
            {
                container = transform.GetChild(0).gameObject;
                container.SetActive(false);
            }

            // Ctrl+X toggles the console directly, with no password check.
            KeyboardMonitor.Listen("cheat-toggle", new[] { KeyCode.LeftControl, KeyCode.X }, () =>
            {
                CheatConsole.ToggleConsole(ViewFunc);
            });

            // Paired with the Remove in OnDestroy, so the event does not call into a destroyed
            // component.
            GlobalEvent.ShowCheatDoor.Add(OnShowEvent, 1000);
        }

        private void OnDestroy()
        {
            GlobalEvent.ShowCheatDoor.Remove(OnShowEvent);

            // Detaches the OnClick listener that Awake added.
            var btn = GetComponentInChildren<Button>();
            if (btn)
                btn.onClick.RemoveListener(OnClick);
        }

        private void ShowQuickCheatButton()
        {
            // When a quick button already exists, this returns early so a second one is not
            // created.
            if (CCDockButton.current)
                return;
            // If the Resources prefab is missing, nothing is spawned and the console still opens.
            var lowercasePrefab = Resources.Load<GameObject>("WhoIsYourDaddy");
            if (lowercasePrefab)
            {
                // The button is parented under the root canvas above this panel.
                var canvas = GameUtility.GetRootCanvas(transform as RectTransform);
                Instantiate(lowercasePrefab, canvas.transform);
            }
        }

        /// <summary>
        /// With ignorePassword the console opens straight away. Otherwise the prompt is shown, or
        /// the console opens when there is no prompt object.
        /// </summary>
        void OnShowEvent(bool ignorePassword)
        {
            if (ignorePassword)
            {
                ShowCheat();
                return;
            }

            if (container)
                container.SetActive(true);
            else
                ShowCheat();
        }

        /// <summary>
        /// OnClick compares this value with the input using string.Equals, which is an exact,
        /// case-sensitive ordinal match.
        /// </summary>
        string PW = "YOUR_CHEAT_PASSWORD";

        public void OnClick()
        {
            // On a match the prompt is hidden and the field cleared before the console opens. On a
            // mismatch the prompt stays open.
            if (string.Equals(inputField.text, PW))
            {
                container.SetActive(false);
                inputField.text = "";
                ShowCheat();
            }
            else
            {
                // Shakes the field for 1 second with strength 90, vibrato 10 and randomness 90 as
                // visible feedback for a wrong entry.
                inputField.transform.DOShakeRotation(1f, 90f, 10, 90f);
            }
        }

        public void ShowCheat()
        {
            // The quick button is spawned before the console opens, so it exists whenever the
            // console is shown this way.
            ShowQuickCheatButton();
            CheatConsole.OpenConsole(ViewFunc);
        }

        /// <summary>
        /// CheatConsole calls this with a builder. A grid of controls is built first, then the
        /// full-width rows below it in call order.
        /// </summary>
        private void ViewFunc(CCUIBuilder ui)
        {
            // Each chosen string is parsed with new HugeNum in the handler. Any exception from
            // parsing or adding is caught and dropped, so an entry that fails leaves gold
            // unchanged.
            var goldOptions = new string[]
            {
                "?", "100", "1000", "1t", "1aa", "1zz"
            };

            // Gold is replaced by gold times the chosen factor. For example, gold 500 with "10"
            // becomes 5000.
            var goldMult = new string[]
            {
                "?", "2", "10", "100", "1k", "1m", "1t"
            };

            // Negative entries subtract gems. gemFunc formats each label through HugeNum.
            var gemOptions = new int[]
            {
                0, 1000, 2000, 10000, 20000,
                -1000,-2000, -10000, -20000
            };
            var gemFunc = new Func<int, int, string>((v, i) =>
            {
                var num = new HugeNum(v);
                return $"珍珠 + ({num})";
            });

            // Step and State are captured by the closures below. The two dropdowns only store a
            // choice, and the modify button sends both together. Both stay None until a dropdown
            // changes.
            GD_Step Step = GD_Step.None;

            // Copies the boxed values from Enum.GetValues into a typed array in the order that
            // call returns them, sorted by underlying value. The index shown in each label is the
            // position in this array.
            var _step = Enum.GetValues(typeof(GD_Step));
            var stepArray = new GD_Step[_step.Length];
            var stepList = new System.Collections.Generic.List<GD_Step>();
            foreach (var step in _step)
            {
                stepList.Add((GD_Step)step);
            }

            stepArray = stepList.ToArray();


            // Filled the same way as the step array, and sent together with Step.
            GD_State State = GD_State.None;

            var _state = Enum.GetValues(typeof(GD_State));
            var stateArray = new GD_State[_state.Length];
            var stateList = new System.Collections.Generic.List<GD_State>();
            foreach (var state in _state)
            {
                stateList.Add((GD_State)state);
            }

            stateArray = stateList.ToArray();

            // Quality options built the same way. The dropdown below starts on the stored value
            // through SetValue.
            var _graphQuality = Enum.GetValues(typeof(DL_GraphQuality));
            var graphQualityArray = new DL_GraphQuality[_graphQuality.Length];
            var graphQualityList = new System.Collections.Generic.List<DL_GraphQuality>();
            foreach (var graphQuality in _graphQuality)
            {
                graphQualityList.Add((DL_GraphQuality)graphQuality);
            }

            graphQualityArray = graphQualityList.ToArray();

            // Set before any dropdown is built, so it applies to the dropdowns created in this
            // call.
            CCAdjustDropdownTextSize.fontSize = 28;
            // Everything inside GridLayout is placed in 200 by 72 cells with 8 spacing, as set at
            // the end of the call.
            ui.GridLayout(
                ui.Dropdown("加金币", goldOptions, null, "Gold + {0}")
                    .OnValueChange<string>(v =>
                    {
                        try
                        {
                            var num = new HugeNum(v);
                            DataManager.Instance.playerData.goldCount.Add(num);
                        }
                        catch (Exception e)
                        {
                        }
                    }),
                ui.Dropdown("金币翻倍", goldMult, null, "Gold X {0}")
                    .OnValueChange<string>(v =>
                    {
                        try
                        {
                            var num = new HugeNum(v);
                            HugeNum value = DataManager.Instance.playerData.goldCount.value;
                            DataManager.Instance.playerData.goldCount.Set(value * num);
                        }
                        catch (Exception e)
                        {
                        }
                    }),
                ui.Dropdown("", gemOptions, gemFunc)
                    .OnValueChange<int>(v =>
                        { DataManager.Instance.playerData.Gem.Add(v); }),
                ui.Dropdown<GD_Step>("新手【步骤】", stepArray,
                        new Func<GD_Step, int, string>((v, i) => { return $"{i}-{v.ToString()}"; }))
                    .OnValueChange<GD_Step>(s => { Step = s; }),
                ui.Dropdown<GD_State>("新手【状态】", stateArray,
                        new Func<GD_State, int, string>((v, i) => { return $"{i}-{v.ToString()}"; }))
                    .OnValueChange<GD_State>(s => { State = s; }),
                ui.Button("新手[修改]")
                    .OnButtonClick(() => { new CMD_GUIDE_Step(Step, State).Execute(); }),
                ui.Button("新手[回退]")
                    .OnButtonClick(() => { new CMD_GUIDE_Back().Execute(); }),
                ui.Dropdown<DL_GraphQuality>("渲染质量", graphQualityArray,
                        new Func<DL_GraphQuality, int, string>((v, i) => { return $"性能{i}-{v.ToString()}"; }))
                    .OnValueChange<DL_GraphQuality>(s =>
                    {
                        // Picking a quality writes it to player data.
                        DataManager.Instance.playerData.dl_GraphQuality.Set(s);
                    })
                    .SetValue(DataManager.Instance.playerData.dl_GraphQuality.value),
                ui.Button("关闭新手引导")
                    .OnButtonClick(() => { new CMD_GUIDE_Close().Execute(); }),
                ui.Button("打开新手引导")
                    .OnButtonClick(() => { new CMD_GUIDE_Open().Execute(); }),
                ui.Button("加工厂原料 翻倍")
                    .OnButtonClick(() =>
                    {
                        // FC_Fish is wrapped in the cheat command with a multiplier argument of 1.
                        // The next button passes 10 to the same field.
                        var run = new CMD_PD_HugeNum_Cheat(DataManager.Instance.playerData.FC_Fish);
                        run.ExecuteMult(1);
                    }),
                ui.Button("加工厂原料 十倍")
                    .OnButtonClick(() =>
                    {
                        var run = new CMD_PD_HugeNum_Cheat(DataManager.Instance.playerData.FC_Fish);
                        run.ExecuteMult(10);
                    }),
                ui.Button("加工厂 产出 翻倍")
                    .OnButtonClick(() =>
                    {
                        // The same pair of commands, with arguments 1 and 10, applied to
                        // FC_FishMaterial.
                        var run = new CMD_PD_HugeNum_Cheat(DataManager.Instance.playerData.FC_FishMaterial);
                        run.ExecuteMult(1);
                    }),
                ui.Button("加工厂 产出 十倍")
                    .OnButtonClick(() =>
                    {
                        var run = new CMD_PD_HugeNum_Cheat(DataManager.Instance.playerData.FC_FishMaterial);
                        run.ExecuteMult(10);
                    }),
                ui.Button("撞死50条鱼")
                    .OnButtonClick(() =>
                    {
                        // The fish row is looked up by the current pond level used as an ID. One
                        // death command is executed 50 times.
                        int curLv = DataManager.Instance.playerData.fishPondLevel.value;
                        var fishInfo = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FishTable>().GetInfoByID(curLv);
                        var fish = new CMD_FISH_OnFishDeath(fishInfo);
                        for (int i = 0; i < 50; i++)
                        {
                            fish.Execute();
                        }
                    }),
                ui.Button("渔场升级+1")
                    .OnButtonClick(() =>
                    {
                        new DORLABEX.UI.CMD_POND_Upgrade(1).Execute();
                    }),
                ui.Button("换船武器+1")
                    .OnButtonClick(() =>
                    {
                        new DORLABEX.UI.CMD_BW_Forward() { force = true }.Execute();
                    }),
                ui.Button("加经验", "<color=red>Exp</color><color=green><i> +32%</i></color>")
                    .OnButtonClick(() =>
                    {
                        // Adds 32% of the table's current total exp, floored. For example, a total
                        // of 1000 adds 320.
                        var t = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FishPondTable>();
                        var exp = t.GetCurTotalExp();
                        DataManager.Instance.playerData.CurrentExp.Add(Mathf.FloorToInt(exp * 0.32f));
                    }),
                ui.Button("fr_atk").OnButtonClick(() => GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Attack))
                , ui.Button("fr_speed")
                    .OnButtonClick(() => GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Speed)),
                ui.Button("fr_range")
                    .OnButtonClick(() => GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Range)),
                ui.Button("fr_fish")
                    .OnButtonClick(() => GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Fish)),
                ui.Button("fr_gem").OnButtonClick(() => GlobalEvent.OnFloatingRewardDeath.Emit(FloatingRewardType.Gem))
                , ui.Button("1 工坊添加原料")
                    .OnButtonClick(() =>
                    {
                        // Adds 20% of the workshop's maximum fish material. For example, a maximum
                        // of 500 adds 100. Workshops 2 and 3 below repeat this with their own IDs.
                        int workShopID = 1;
                        var fullFishMat = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<WorkShopTable>()
                            .GetFishMatMax(workShopID);
                        var add = new CMD_WS_AddFishMate(workShopID, fullFishMat * 0.2f);
                        add.Execute();
                    }),
                ui.Button("2 工坊添加原料")
                    .OnButtonClick(() =>
                    {
                        int workShopID = 2;
                        var fullFishMat = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<WorkShopTable>()
                            .GetFishMatMax(workShopID);
                        var add = new CMD_WS_AddFishMate(workShopID, fullFishMat * 0.2f);
                        add.Execute();
                    }),
                ui.Button("3 工坊添加原料")
                    .OnButtonClick(() =>
                    {
                        int workShopID = 3;
                        var fullFishMat = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<WorkShopTable>()
                            .GetFishMatMax(workShopID);
                        var add = new CMD_WS_AddFishMate(workShopID, fullFishMat * 0.2f);
                        add.Execute();
                    }),
                ui.Button("1 工坊 清空 仓库")
                    .OnButtonClick(() =>
                    {
                        // Clears the stored product of workshop 1. The next two buttons clear
                        // workshops 2 and 3.
                        var fn = new CMD_WS_ClearProduct(1);
                        fn.Execute();
                    }),
                ui.Button("2 工坊 清空 仓库")
                    .OnButtonClick(() =>
                    {
                        var fn = new CMD_WS_ClearProduct(2);
                        fn.Execute();
                    }),
                ui.Button("3 工坊 清空 仓库")
                    .OnButtonClick(() =>
                    {
                        var fn = new CMD_WS_ClearProduct(3);
                        fn.Execute();
                    }),
                ui.Button("解锁工坊")
                    .OnButtonClick(() =>
                    {
                        var table = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<WorkShopTable>();
                        // Only IDs 1 to 3 are checked. The break unlocks just the first locked
                        // workshop on each click.
                        for (int i = 1; i < 4; i++)
                        {
                            if (!table.CheckUnlock(i))
                            {
                                new CMD_WS_Ulock(i).Execute();
                                break;
                            }
                        }
                    }),
                ui.Button("fd 20")
                    .OnButtonClick(() =>
                    {
                        // Same as the 50-fish button, with 20 executions.
                        int curLv = DataManager.Instance.playerData.fishPondLevel.value;
                        var fishInfo = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FishTable>().GetInfoByID(curLv);
                        var fish = new CMD_FISH_OnFishDeath(fishInfo);
                        for (int i = 0; i < 20; i++)
                        {
                            fish.Execute();
                        }
                    }),
                ui.TitledToggle("", "FPS").SetValue(GetFpsCounterState())
                    .OnValueChange<bool>(v => SetFpsCounterState(v)),
                ui.TitledToggle("", "DebugInfo").SetValue(GetGameLoopDebug)
                    .OnValueChange<bool>(v => GameLoop.UseDebug = !GameLoop.UseDebug),
                ui.TitledToggle("", "V2(Reboot)").SetValue(GameUtility.v2Mode)
                    .OnValueChange<bool>(v => { GameUtility.v2Mode = v; }),
                ui.TitledToggle("", "Shadows").SetValue(ShadowsEnabled()).OnValueChange<bool>(v => EnableShadows(v)),
                ui.TitledToggle("", "Water Effect").SetValue(WaterEffectEnable())
                    .OnValueChange<bool>(v => EnableWaterEffect(v)),
                ui.TitledToggle("", "Air Walls").SetValue(AirWallEnable())
                    .OnValueChange<bool>(v => EnableAirWall(v)),
                ui.TitledToggle("", "Skip Ads").SetValue(AdService.current.FastForward)
                    .OnValueChange<bool>(v => AdService.current.FastForward = v)
            ).GridCellSize(new Vector2(200f, 72f)).GridSpacing(8f);

            // The field is prefilled with the current FC_FishMaterial, or "10" when that is zero.
            // A submitted value is parsed and added, and any exception is ignored.
            PlayerData pd = DataManager.Instance.playerData;
            ui.TextView("", "鱼料+")
                .SetValue(pd.FC_FishMaterial.value.IsZero() ? "10" : pd.FC_FishMaterial.value.ToString())
                .OnValueSubmit<string>(value =>
                {
                    try
                    {
                        HugeNum v = new HugeNum(value);
                        pd.FC_FishMaterial.Add(v);
                    }
                    catch (Exception e)
                    {
                    }
                });

            // These calls add full-width rows below the grid in this order.
            CheatGameSpeed(ui);
            CheatFps(ui);

            CheatGameStatus(ui);

            // The int overload is chosen for int fields, and the float overload for density.
            CheatSlider(ui, "<color=red><b>渔</b> </color>刷鱼间隔(秒)", GameUtility.spawnFishInterval, 1, 360, value => GameUtility.spawnFishInterval = value);
            CheatSlider(ui, "<color=red><b>渔</b> </color>单次刷鱼量", GameUtility.spawnStep, 1, 500, value => GameUtility.spawnStep = value);
            CheatSlider(ui, "<color=red><b>渔</b> </color>鱼量上限", GameUtility.fishCapacity, 100, 2000, value => GameUtility.fishCapacity = value);
            CheatSlider(ui, "<color=red><b>渔</b> </color>鱼密度", GameUtility.fishDensity, 0.001f, 0.1f, value => GameUtility.fishDensity = value);

            // Does nothing when no GameLoop instance exists.
            ui.Button("", "无接触买鱼")
                .OnButtonClick(() =>
                {
                    var gameLoop = GameLoop.Instance;
                    if (gameLoop)
                        gameLoop.BuyFishes(100000);
                })
                .PreferredHeight(72);

            ui.TitledToggle("dbg-game-runtime-status", "鱿鱼模式，测性能（需要重启）")
                .SetValue(GameUtility.quadFishMode)
                .OnValueChange<bool>(value => GameUtility.quadFishMode = value)
                .PreferredHeight(72);

            // The report text is read once, when the console is built.
            ui.MultlineText("summary", $"\n\n{DistributionSummary.summaryReport}\n\n")
                .FontSize(20)
                .Color(new Color(0xe5, 0xff, 0x00, 0xff));
        }

        /// <summary>
        /// The toggle shows whether a RuntimeStatus component is attached to the GameLoop object
        /// captured at build time. Turning it on adds one and links it back to the loop. Turning it
        /// off destroys it. Nothing changes when no loop exists.
        /// </summary>
        void CheatGameStatus(CCUIBuilder ui)
        {
            var gameLoop = GameLoop.Instance;
            ui.TitledToggle("dbg-game-runtime-status", "GameStatus")
                .SetValue(null != gameLoop && gameLoop.TryGetComponent<GameLoop.RuntimeStatus>(out _))
                .OnValueChange<bool>(value =>
                {
                    if (gameLoop)
                    {
                        if (gameLoop.TryGetComponent<GameLoop.RuntimeStatus>(out var status))
                        {
                            if (!value)
                                Destroy(status);
                        }
                        else if (value)
                        {
                            var comp = gameLoop.gameObject.AddComponent<GameLoop.RuntimeStatus>();
                            comp.gameLoop = gameLoop;
                        }
                    }
                })
                .PreferredHeight(72);
        }

        /// <summary>
        /// Maps the slider ratio onto 48 to 60 FPS, floored into targetFrameRate. For example,
        /// ratio 0.5 gives 54.
        /// </summary>
        private void CheatFps(CCUIBuilder ui)
        {
            var minValue = 48f;
            var maxValue = 60f;
            // Assigned by GetChildComponent after the handler is registered. The handler reads the
            // variable when it runs, so it sees that assignment.
            Text status = null;
            var view = ui.SliderView("gamespeed", "FPS")
                .OnValueChange<float>(ratio =>
                {
                    var v = minValue + (maxValue - minValue) * ratio;
                    Application.targetFrameRate = Mathf.FloorToInt(v);
                    status.text = $"[{minValue}, {maxValue}]  current: {v} {ratio}";
                });
            view.SetActive(false, "Range");
            view.GetChildComponent(out status, "=Status");

            var current = Application.targetFrameRate;
            // A targetFrameRate outside 48..60 gives a ratio outside 0..1.
            var ratio = (current - minValue) / (maxValue - minValue);
            view.SetValue(ratio);
            status.text = $"[{minValue}, {maxValue}]  current: {current} {ratio}";

        }

        /// <summary>
        /// Linear map for float settings. For example, with density 0.001..0.1, ratio 0.5 gives
        /// 0.0505. The status line shows the value passed to the callback.
        /// </summary>
        private void CheatSlider(CCUIBuilder ui, string title, float initValue, float minValue, float maxValue, Action<float> onValueChange)
        {
            Text status = null;
            var view = ui.SliderView(title, title)
                .OnValueChange<float>(ratio =>
                {
                    var v = minValue + (maxValue - minValue) * ratio;
                    onValueChange?.Invoke(v);
                    status.text = $"Value: {v}     min: {minValue} max: {maxValue}";
                });
            view.SetActive(false, "Range");
            view.GetChildComponent(out status, "=Status");

            var ratio = (initValue - minValue) / (maxValue - minValue);
            view.SetValue(ratio);
            status.text = $"Value: {initValue}     min: {minValue} max: {maxValue}";
        }

        /// <summary>
        /// Int version, rounding up with CeilToInt. For example, a spawn step of 1..500 at ratio
        /// 0.5 gives 250.5, which becomes 251.
        /// </summary>
        private void CheatSlider(CCUIBuilder ui, string title, int initValue, int minValue, int maxValue, Action<int> onValueChange)
        {
            Text status = null;
            var view = ui.SliderView(title, title)
                .OnValueChange<float>(ratio =>
                {
                    var v = Mathf.CeilToInt(minValue + (maxValue - minValue) * ratio);
                    onValueChange?.Invoke(v);
                    status.text = $"Value: {v}     min: {minValue} max: {maxValue}";
                });
            view.SetActive(false, "Range");
            view.GetChildComponent(out status, "=Status");

            // The float cast makes the division fractional. Integer division would give 0 for
            // every value below the maximum.
            float ratio = (float)(initValue - minValue) / (maxValue - minValue);
            view.SetValue(ratio);
            status.text = $"Value: {initValue}     min: {minValue} max: {maxValue}";
        }

        /// <summary>
        /// Maps the ratio onto a Time.timeScale of 0 to 4. For example, ratio 0.25 gives 1, and a
        /// timeScale of 1 starts the slider at 0.25.
        /// </summary>
        private void CheatGameSpeed(CCUIBuilder ui)
        {
            var minValue = 0f;
            var maxValue = 4f;
            Text status = null;
            var view = ui.SliderView("gamespeed", "GameSpeed")
                .OnValueChange<float>(ratio =>
                {
                    var v = minValue + (maxValue - minValue) * ratio;
                    Time.timeScale = v;
                    status.text = $"[{minValue}, {maxValue}]  current: {v} {ratio}";
                });
            view.SetActive(false, "Range");
            view.GetChildComponent(out status, "=Status");

            var current = Time.timeScale;
            var ratio = (current - minValue) / (maxValue - minValue);
            view.SetValue(ratio);
            status.text = $"[{minValue}, {maxValue}]  current: {current} {ratio}";
        }

        /// <summary>
        /// Only root objects of this object's scene are searched. Returns false when no root has
        /// the counter or the one found is inactive.
        /// </summary>
        bool GetFpsCounterState()
        {
            var rootObjs = new List<GameObject>();
            gameObject.scene.GetRootGameObjects(rootObjs);
            var counter = rootObjs.Find(item =>
            {
                return item.TryGetComponent<LiteFPSCounter>(out _);
            });
            return counter && counter.activeSelf;
        }

        private bool GetGameLoopDebug => GameLoop.UseDebug;

        /// <summary>
        /// Uses the same search as the getter. Does nothing when no counter root exists.
        /// </summary>
        void SetFpsCounterState(bool enable)
        {
            var rootObjs = new List<GameObject>();
            gameObject.scene.GetRootGameObjects(rootObjs);
            var counter = rootObjs.Find(item =>
            {
                return item.TryGetComponent<LiteFPSCounter>(out _);
            });
            if (counter)
            {
                counter.SetActive(enable);
            }
        }

        /// <summary>
        /// Spawns one random fish when a GameLoop instance exists.
        /// </summary>
        void CheatSpawnFish()
        {
            var loop = GameLoop.Instance;
            if (loop)
            {
                loop.fishSpawn.RandomSpawnFish(1);
            }
        }

        /// <summary>
        /// Switches the light found by an absolute path between hard shadows and none.
        /// ShadowsEnabled counts only Hard, so soft shadows show as off.
        /// </summary>
        void EnableShadows(bool enable)
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Directional Light");
            if (node && node.TryGetComponent<Light>(out var light))
            {
                light.shadows = enable ? LightShadows.Hard : LightShadows.None;
            }
        }

        bool ShadowsEnabled()
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Directional Light");
            return node && node.TryGetComponent<Light>(out var light) && light.shadows == LightShadows.Hard;
        }

        /// <summary>
        /// Does nothing when the water object is not found, and WaterEffectEnable then reports
        /// false.
        /// </summary>
        void EnableWaterEffect(bool enable)
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Map/Environment/WaterAndMunt_Rafe/StylizedWater_Mobile_1");
            if (node)
            {
                node.gameObject.SetActive(enable);
            }
        }

        bool WaterEffectEnable()
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Map/Environment/WaterAndMunt_Rafe/StylizedWater_Mobile_1");
            return node && node.gameObject.activeSelf;
        }

        /// <summary>
        /// A missing air-wall node reads as off, and EnableAirWall then does nothing.
        /// </summary>
        bool AirWallEnable()
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Map/AirWall");
            return node && node.gameObject.activeSelf;
        }

        void EnableAirWall(bool enable)
        {
            var node = GameUtility.FindEx(transform, "/GameRoot/Map/AirWall");
            if (node)
            {
                node.gameObject.SetActive(enable);
            }
        }
    }
}
