/*
 * Runs the loading scene. It starts loading the main scene in the background and holds it back
 * until the SDK and the A/B test setup report ready. It then lets the main scene activate, fades
 * the background overlay out, moves the loader's root objects into the main scene and unloads the
 * loading scene. Start logs init events before and after starting this sequence.
 */
using UnityEngine;
using BayatGames.SaveGameFree;
using UnityEngine.SceneManagement;
using DORLABEX.LocalRecord;
using DORLABEX;
using DORLABEX.MelravanAdapter;
using DL.MelravanAdapter;
using System.Collections;
using DG.Tweening;

namespace FishIdle.Game
{
    public class Launcher : MonoBehaviour
    {
        /// <summary>
        ///  場景名稱
        /// </summary>
        [Header("场景名称")] public string launcherSceneName = "LauncherScene";
        public string mainSceneName = "MainScene";

        /// <summary>
        ///  背景遮罩
        /// </summary>
        [Header("背景透明度控件")] public CanvasGroup canvasGroupBg;
        /// <summary>
        /// 動畫時長
        /// </summary>
        [Header("动画时长")] public float actionDuration;

        private AsyncOperation asyncOperation;


        private void Start()
        {
            GameAnalysis.melravan_game_init(GameAnalysis.GameInitEvent.st_EngineInited,"Launcher Start 0",0);
            // 進入加載場景後啟動UI動畫
            Initialize();
            GameAnalysis.melravan_game_init(GameAnalysis.GameInitEvent.st_LauncherInited,"Launcher Start 1",0);
        }

        #region 过场动画

        /// <summary>
        /// 淡入
        /// </summary>
        void FadeIn(DG.Tweening.TweenCallback tweenCallback = null)
        {
            canvasGroupBg.alpha = 0.0f;
            canvasGroupBg.DOFade(1.0f, actionDuration).SetEase(Ease.Linear).OnComplete(tweenCallback);
        }

        /// <summary>
        /// 淡出
        /// </summary>
        void FdeOut(DG.Tweening.TweenCallback tweenCallback = null)
        {
            canvasGroupBg.alpha = 1.0f;
            canvasGroupBg.DOFade(0.0f, actionDuration).SetEase(Ease.Linear).OnComplete(tweenCallback);
        }
        #endregion

        #region 初始化

        // 協程初始化
        IEnumerator CoroutineInit()
        {
            yield return null;

            // 非同步加載的場景
            asyncOperation = SceneManager.LoadSceneAsync(mainSceneName, LoadSceneMode.Additive);
            // Activation is held back so the main scene does not take over before the SDK checks
            // pass. While it is held, Unity keeps isDone false.
            asyncOperation.allowSceneActivation = false;
            
            // 等待SDK初始化完成
            while (!MelravanSdkAdapter.initialized)
            {
                yield return null;
            }

            ExtentionFun.CLog("初始化SDK成功！");


            // 等待ABTest初始化完成
            while (!MelravanSdkAdapter.IsAbTestInited)
            {
                yield return null;
            }
            
            ExtentionFun.CLog("ABTest初始化成功！");

            // Activation must be allowed before waiting on isDone, or the loop below would never
            // end.
            asyncOperation.allowSceneActivation = true;

            while (!asyncOperation.isDone)
            {
                yield return null;
            }

            ExtentionFun.CLog("主场景加载完成！");

            yield return null;

            // 銷毀加載場景
            FdeOut(DestoryScene);
        }

        // 初始化
        public void Initialize()
        {
            StartCoroutine(CoroutineInit());
        }
        #endregion

        // 銷毀場景
        public void DestoryScene()
        {
            var scene = SceneManager.GetSceneByName(launcherSceneName);
            var sceneMain = SceneManager.GetSceneByName(mainSceneName);
            GameObject[] rootObjects = scene.GetRootGameObjects();
            for (int i = 0; i < rootObjects.Length; i++)
            {
                // Every root object except this launcher is moved, so only the launcher is
                // destroyed when the scene unloads.
                if (rootObjects[i] != this.gameObject)
                {
                    SceneManager.MoveGameObjectToScene(rootObjects[i], sceneMain);
                }
            }

            SceneManager.UnloadSceneAsync(scene);
        }
    }
}
