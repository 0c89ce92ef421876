/*
 * Collects static game helpers: fish prefab lookup, settings read lazily from Persist and cached
 * in nullable fields, shared physics query buffers, scene path lookup and destruction, and
 * editor-only debug drawing. The spawn parameter setters write through to Persist and emit
 * onSpawnParamsChange only when the value changes. LoadRuntimeSpawnParams overwrites the same
 * caches from the general data table without persisting or emitting. Prefab lookup depends on
 * quadFishMode, which is read once and then cached.
 */
using DL.Cache;
using DL.Collections;
using DL.Config;
using DORLABEX.EventDispacher;
using DL.Saving;
using DORLABEX.Util;
using System.Diagnostics;
using FishIdle.Game;
using FishIdle;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


/// <summary>
/// Library debug configs
/// </summary>
public static class GameUtility
{

    public static GameObject GetFishViewPrefab(FishInfo fi)
    {
        string assetName = null;
        // The ID is padded to two digits with D2, so fishID 7 loads "Fish/Fish_prefab_07", or the
        // same name under the QuadFish folder when quadFishMode is on.
        if (quadFishMode)
        {
            //QuadFish
            assetName = "QuadFish/Fish_prefab_" + fi.fishID.ToString("D2"); 
        }
        else
        {
            assetName = "Fish/Fish_prefab_" + fi.fishID.ToString("D2");
        }
        return CachedResources.Load<GameObject>(assetName);
    }
    
    private static bool? _v2;
    public static bool v2Mode
    {
        get
        {
            // The stored value is read only on first access, with true as the default; later reads
            // return the cached value.
            if (!_v2.HasValue)
                _v2 = Persist.GetBool("DLIF_GAME_V2", true);
            return _v2.Value;
        }
        
        set { Persist.SetBool("DLIF_GAME_V2", value); }
    }


    public static bool showDebugMinimap = false; 
	
	public static DORLABEX.EventDispacher.LazySignal onSpawnParamsChange = new DORLABEX.EventDispacher.LazySignal();
    private static float? _spawnFishInterval;
    private static int? _spawnStep;
    private static int? _fishCapacity;
    private static float? _fishDensity;

    public static void LoadRuntimeSpawnParams()
    {
        // Replaces all four cached spawn values at once. Persist is not written and
        // onSpawnParamsChange is not emitted, so listeners only see values set through the
        // properties.
        var dm = DataManager.Instance.GetGeneral();
        _spawnFishInterval = dm.fishRespawnTime;
        _spawnStep = dm.refreshFishNum;
        _fishCapacity = (int)dm.maxFishNum;
        _fishDensity = dm.fishDensity;
    }

    /// <summary>
    /// 增减鱼类的时间间隔
    /// </summary>
    public static float spawnFishInterval
    {
        get {
            // Falls back to Persist, with a default of 3 seconds, only when neither
            // LoadRuntimeSpawnParams nor the setter has filled the cache yet.
            if (!_spawnFishInterval.HasValue)
                _spawnFishInterval = Persist.GetFloat("dl.spawnFishInterval", 3.0f);
            return _spawnFishInterval.Value;
        }
        set
        {
		    // A first assignment always stores, even if it equals the persisted value, because the
		    // cache is still empty. Repeated equal assignments do nothing.
		    if (!_spawnFishInterval.HasValue || _spawnFishInterval.Value != value)
            {
                _spawnFishInterval = value;
                Persist.SetFloat("dl.spawnFishInterval", value);
                onSpawnParamsChange.Emit();
            }
        }
    }
    
    public static int spawnStep
    {
        get {
            if (!_spawnStep.HasValue)
                _spawnStep = Persist.GetInt("dl.spawnStep", 10);
            return _spawnStep.Value;
        }
        
        set {
		    if (!_spawnStep.HasValue || _spawnStep.Value != value)
            {
                _spawnStep = value;
                Persist.SetFloat("dl.spawnStep", value);
                onSpawnParamsChange.Emit();
            }
        }
    }
    
    public static int fishCapacity
    {
        get {
            if (!_fishCapacity.HasValue)
                _fishCapacity = Persist.GetInt("dl.fishCapacity", 1000);
            return _fishCapacity.Value;
        }
        
        set {
		    if (!_fishCapacity.HasValue || _fishCapacity.Value != value)
            {
                _fishCapacity = value;
                Persist.SetFloat("dl.fishCapacity", value);
                onSpawnParamsChange.Emit();
            }
        }
    }
    
    public static float fishDensity
    {
        get {
            if (!_fishDensity.HasValue)
                _fishDensity = Persist.GetFloat("dl.fishDensity", 0.038f);
            return _fishDensity.Value;
        }
        
        set {
		    if (!_fishDensity.HasValue || _fishDensity.Value != value)
            {
                _fishDensity = value;
                Persist.SetFloat("dl.fishDensity", value);
                onSpawnParamsChange.Emit();
            }
        }
    }
    
    
    
    static int COLLIDERS_COUNT = 16;

    private static Collider[] _colliderCache;
    /// <summary>
    /// Returns one array shared by every caller, so its contents hold only until the next query
    /// that fills it.
    /// </summary>
    public static Collider[] colliderCache
    {
        get
        {
            if (_colliderCache == null)
                _colliderCache = new Collider[COLLIDERS_COUNT];
            return _colliderCache;
        }
    }

    private static RaycastHit[] _raycastHitCache;
    
    public static RaycastHit[] raycastHitCache
    {
        get
        {
            if (_raycastHitCache == null)
                _raycastHitCache = new RaycastHit[COLLIDERS_COUNT];
            return _raycastHitCache;
        }
    }

    private static bool? _quadFishMode;
    public static bool quadFishMode
    {
        get
        {
            if (!_quadFishMode.HasValue)
            {
                _quadFishMode = Persist.GetBool("dl.quadFishMode", false);
            }
            return _quadFishMode.Value;
        }

        set
        {
            if (!_quadFishMode.HasValue || _quadFishMode.Value != value) {
                Persist.SetBool("dl.quadFishMode", value);
            }
        }
    }

    #region Scene object accessors
    public static void DestroyGameObjectInScene(Scene scene, string path)
    {
        if (string.IsNullOrEmpty(path))
            return;

        // A leading slash is dropped. For example, "/UI/Canvas/Button" becomes root name "UI" and
        // child path "Canvas/Button", and the child path is resolved with Transform.Find.
        if (path[0] == '/')
            path = path.Substring(1);

        var subpaths = path.Split('/');

        var roots = new List<GameObject>();
        scene.GetRootGameObjects(roots);
        var rootName = subpaths[0];
        string subPath = null;
        if (subpaths.Length > 1)
            subPath = string.Join("/", subpaths, 1, subpaths.Length - 1);

        foreach (var r in roots)
        {
            // Roots are checked in order. If a root with this name lacks the child path, later
            // roots with the same name are still tried, and only the first hit is destroyed.
            if (r.name == rootName)
            {
                // hit
                if (string.IsNullOrEmpty(subPath))
                {
                    Object.Destroy(r);
                    return;
                }
                else
                {
                    // subpath
                    var child = r.transform.Find(subPath);
                    if (null != child)
                    {
                        Object.Destroy(child.gameObject);
                        return;
                    }
                }
            }
        }
    }

    public static void DestroyGameObjectInScene(string path)
    {
        DestroyGameObjectInScene(SceneManager.GetActiveScene(), path);
    }
    
    public static Transform FindEx(this Transform transform, string path)
    {
        var pathLen = path.Length;
        // A leading slash searches the roots of this transform's own scene. For "/Root/A/B",
        // firstSep is 5, the root name is "Root" and "A/B" is looked up under it; "/Root" alone
        // returns that root. Other paths, including a bare "/", fall through to a relative Find.
        if (path.StartsWith("/", System.StringComparison.Ordinal) && pathLen > 1)
        {
            // absolute path
            string queryRootName = null;
            string remainedPath = null;
            var firstSep = path.IndexOf('/', 1);
            if (firstSep >= 0)
            {
                queryRootName = path.Substring(1, firstSep - 1);
                if (pathLen > firstSep)
                    remainedPath = path.Substring(firstSep + 1);
            }
            else
            {
                queryRootName = path.Substring(1);
            }

            var ownerScene = transform.gameObject.scene;
            // The pooled list is borrowed for the root scan and released before returning, on both
            // the hit and the miss paths.
            var rootGameObjects = ListPool<GameObject>.Create();
            ownerScene.GetRootGameObjects(rootGameObjects);
            Transform result = null;
            var count = rootGameObjects.Count;
            for (var i = 0; i < count; i++)
            {
                if (string.Equals(rootGameObjects[i].name, queryRootName, System.StringComparison.Ordinal))
                {
                    // gotcha!
                    if (remainedPath == null)
                    {
                        result = rootGameObjects[i].transform;
                        break;
                    }
                    else
                    {
                        var app = rootGameObjects[i].transform.Find(remainedPath);
                        if (null != app)
                        {
                            result = app;
                            break;
                        }
                    }
                }
            }

            ListPool<GameObject>.Release(ref rootGameObjects);

            return result;
        }

        return transform.Find(path);
    }
    

    public static Canvas GetRootCanvas(this RectTransform transform)
    {
        // Searches this object and its parents for a Canvas and returns its rootCanvas, or null
        // when none is found.
        var canvas = transform.GetComponentInParent<Canvas>();
        if (canvas)
            return canvas.rootCanvas;
        return canvas;
    }
    #endregion Scene object accessors

    #region Scene debug
    /// <summary>
    /// The Conditional attributes remove calls to this method from builds that define neither
    /// symbol, so the argument expressions are not evaluated there either. Only a straight line is
    /// drawn, and zero-length input is skipped.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    [Conditional("DEVELOPMENT_BUILD")]
    public static void DrawArrowXZ(Vector3 start, Vector3 end, float radius, Color color)
    {
        if (start == end)
            return;
        
        UnityEngine.Debug.DrawLine(start, end, color);
    }
    
    [Conditional("UNITY_EDITOR")]
    [Conditional("DEVELOPMENT_BUILD")]
    public static void DrawCircleXZ(Vector3 center, float radius, Color color)
    {
        // Twelve segments of 2π/12, or 30 degrees each; segment 11 ends at angle 2π, which closes
        // the circle. Y stays at center.y, so the circle lies in the XZ plane.
        var segments = 12;
        var deltaAngle = Mathf.PI * 2.0f / segments;
        for (var i = 0; i < segments; i++)
        {
            var angle = deltaAngle * i;
            var start = center;
            start.x += radius * Mathf.Cos(angle);
            start.z += radius * Mathf.Sin(angle);

            var nextAngle = deltaAngle * (i + 1);
            var end = center;
            end.x += radius * Mathf.Cos(nextAngle);
            end.z += radius * Mathf.Sin(nextAngle);
            
            UnityEngine.Debug.DrawLine(start, end, color);
        }
    }
    #endregion Scene debug
}
