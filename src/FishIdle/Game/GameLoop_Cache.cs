/*
 * Holds the presentation side of the game loop: HP bar entities with pooled views, fish views that
 * mirror fish entities, and a debug overlay toggled through UseDebug. The first HP bar view
 * allocation also locates the world-to-UI parent and its canvas camera. RenderFishHpBars, called
 * from Update, hides bars after cnfFishHpBarVanishTime and keeps the rest over their fish.
 * RenderFishViews copies position and rotation only for safe-area fish whose transform changed
 * this frame.
 */
using DORLABEX.UI;
using DL.UnityExtensions;
using DL.Collections;
using DL.View;
using DORLABEX.View;
using System.Collections.Generic;
using UnityEngine;
using static AI_FlowField;

namespace FishIdle.Game
{
    public sealed partial class GameLoop : MonoBehaviour
    {
        /// <summary>
        /// Per-prefab view pools, keyed by prefab instance ID.
        /// </summary>
        Dictionary<int, ObjectPoolV2<FishView>> _fishViewCaches;

        /// <summary>
        /// Created lazily by GetParticleCache and ticked by the ParticleCacheUpdate coroutine.
        /// </summary>
        Dictionary<int, CachedParticleSystem> _particleCache;

        #region Debug

        Transform _debugMinimap;
        bool _debugMinimapInited;

        public void RemoveDebugMinimap()
        {
        }

        void RenderDebugMinimap()
        {
        }

        #endregion

        #region Hp Bar

        bool _fishBarEnvInited;
        Camera _fishBarViewCamera;
        public RectTransform fishBarParent;
        FastArray<FishHpBarEntity> _fishHpBars;
        ObjectPoolV2<FishHpBarView> _hpBarPool;
        
        public void InitHpBarPool()
        {
            // The first allocation resolves the UIWorld2UI_V parent, its canvas and the canvas
            // world camera once. Every bar view is then parented under that parent.
            _hpBarPool = new ObjectPoolV2<FishHpBarView>(32, false,
                allocator: () =>
                {
                    if (!_fishBarEnvInited)
                    {
                        UIDirector uiDirector = SceneScriptBase.GetUIDirector(gameObject);
                        fishBarParent = uiDirector.transform.GetChildComponent<RectTransform>("UIWorld2UI_V");
                        var canvas = fishBarParent.GetComponentInParent<Canvas>();
                        _fishBarViewCamera = canvas.worldCamera;

                        _fishBarEnvInited = true;
                    }

                    return Instantiate(DL.Cache.CachedResources.Load<FishHpBarView>("Prefabs/FishHpBarView"), fishBarParent);
                },
                initializer: (obj, firstInit) =>
                {
                    obj.gameObject.SetActive(true);
                },
                destructor: (obj) =>
                {
                    UnityEngine.Object.Destroy(obj.gameObject);
                },
                deactivator: (obj) =>
                {
                    obj.gameObject.SetActive(false);
                }
                );

            // Pre-creating here makes that lookup happen during Start rather than on the first
            // request.
            _hpBarPool.PreCreate(16);
        }

        public FishHpBarEntity CreateFishHpBarEntity()
        {
            FishHpBarEntity entity = new FishHpBarEntity();
            _fishHpBars.Add(entity);
            return entity;
        }

        public void ReturnFishHpBarEntity(FishHpBarEntity entity)
        {
            // Only drops the entity from the render list; its view is not returned here.
            _fishHpBars.Remove(entity);
        }

        public FishHpBarView CreateFishHpBarView()
        {
            return _hpBarPool.GetOrCreate();
        }

        public void ReturnFishHpBarView(FishHpBarView view)
        {
            _hpBarPool.Reclaim(view);
        }

        public Vector2 GetFishHpBarPos(FishEntity fish)
        {
            // Maps the fish's world position into the bar parent's UI space for anchoredPosition.
            return DLUtils.ConvertWorldPosToUICameraPos(fish.position, fishBarParent);
        }

        void RenderFishHpBars()
        {
            for (int i = 0, num = _fishHpBars.Count; i < num; i++)
            {
                var item = _fishHpBars[i];
                if (item.viewInited)
                {
                    if (item.viewShow)
                    {
                        // Only shown bars age. Starting from zero, with deltaTime 0.5 and the
                        // default 2 s, a bar is removed on the fourth frame.
                        item.vanishTime += deltaTime;
                        if (item.vanishTime >= cnfFishHpBarVanishTime)
                        {
                            item.RemoveView();
                            continue; // removed
                        }
                    }

                    // Views that are not displaying are not repositioned.
                    if (item.view.displaying)
                    {
                        item.view.trfView.anchoredPosition = GetFishHpBarPos(item.fish);
                    }
                }
            }
        }

        #endregion

        #region FishView

        public FastArray<FishView> fishViews;

        public FishView CreateFishView(FishEntity fishEntity, Vector3 position, Quaternion rotation, Transform parent)
        {
            var prefab = GameUtility.GetFishViewPrefab(fishEntity.fishInfo);
            // GetOrCreateFishView replaces the 0 with the prefab's instance ID.
            FishView view = GetOrCreateFishView(0, prefab);

            view.transform.SetParent(parent, false);
            view.transform.SetPositionAndRotation(position, rotation);
            fishViews.Add(view);
            return view;
        }

        public void ReturnFishView(FishView fishView)
        {
            fishViews.Remove(fishView);
            ReclaimFishView(fishView);
        }

        void RenderFishViews()
        {
            for (int i = 0, num = fishViews.Count; i < num; i++)
            {
                FishView view = fishViews[i];
                // Views of fish outside the safe area keep their last transform.
                if (!view.entity.offSafeArea)
                {
                    if (view.entity.positionChanged || view.entity.rotationChanged)
                        view.trfFish.SetPositionAndRotation(view.entity.position, view.entity.rotation);
                }
            }
        }

        #endregion

        #region RuntimeStatus

        /// <summary>
        /// Reads true while the instance carries a RuntimeStatus component; setting it adds or
        /// destroys that component. Destroy is deferred, so after setting false it can still read
        /// true until the end of the frame.
        /// </summary>
        public static bool UseDebug
        {
            get
            {
                RuntimeStatus com;
                return null != _instance && _instance.TryGetComponent(out com);
            }
            set
            {
                if (null == _instance) { return; }

                if (value)
                {
                    if (!_instance.TryGetComponent(out RuntimeStatus com))
                    {
                        com = _instance.gameObject.AddComponent<RuntimeStatus>();
                        com.gameLoop = _instance;
                    }
                }
                else
                {
                    if (_instance.TryGetComponent(out RuntimeStatus com))
                    {
                        UnityEngine.Object.Destroy(com);
                    }
                }
            }
        }

        public class RuntimeStatus : MonoBehaviour
        {
            public GameLoop gameLoop;
            private Rect winRect;

            private void OnGUI()
            {
                // Drawn only while UseDebug holds; the window rectangle is rebuilt on each call at
                // half screen height.
                if (UseDebug)
                {
                    float y0 = Screen.height * 0.5f;
                    winRect = new Rect(8, y0, 240, 400);
                    winRect = GUI.Window(1, winRect, DrawWindow, "RuntimeStatus");
                }
            }

            void DrawWindow(int winID)
            {
                int fontSize = GUI.skin.label.fontSize;
                // The label font size is raised to 20 for this window and restored at the end.
                GUI.skin.label.fontSize = 20;
                GUILayoutOption b = GUILayout.Height(28);

                GUILayout.Label("Game time: " + Time.time.ToString("F0"), b);
                GUILayout.Label("Alive fishes: " + gameLoop._aliveFishCount.ToString(), b);
                GUILayout.Label("可视区: " + gameLoop._visibleFishCount.ToString(), b);
                GUILayout.Label("安全区: " + gameLoop._safeAreaFishCount.ToString(), b);
                GUILayout.Label("实时密度: " + gameLoop._visibleFishDensity.ToString("F4"), b);
                GUILayout.Label("Kills: " + gameLoop._killedFishCount.ToString(), b);
                GUILayout.Label("Cached: " + gameLoop._cachedFishes.Count.ToString(), b);
                GUILayout.Label("TotalFish: " + gameLoop.fishCapacity.ToString(), b);
                GUILayout.Label("SpawnableFishes: " + gameLoop.buyableFishNum.ToString(), b);
                GUILayout.Label("Spawn Wait: " + ((int)gameLoop.fishSpawn.respawnWaitTime).ToString(), b);

                GUI.DragWindow();
                GUI.skin.label.fontSize = fontSize;
            }
        }

        #endregion
    }
}
