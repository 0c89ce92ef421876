using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///                  CoroutineManager 使用说明:
/// 由于 Normal异步 协程返回对象 可以直接停止
/// 这里做了两个方法 一个是按照 Action命名 或者启动标示 单方法用 StopCoroutine(name) 传入的名字停止
/// 
/// 或者可以
///     Coroutine coroutine = CoroutineManager.DoCoroutine(IEInvoke(act, delay));  // 启动协程
/// //  StopCoroutine(coroutine);                                                  // 停止协程
/// </summary>
public static class CoroutineManager
{
    private static CoroutineMonoBehaviour _behaviour;
    private static Dictionary<string, Coroutine> coroutines;

    /// <summary>
    /// Runs on first use of any member and creates a persistent host object. The first use must
    /// therefore come from the main thread while a scene is loaded.
    /// </summary>
    static CoroutineManager()
    {
        coroutines = new Dictionary<string, Coroutine>();
        GameObject go = new GameObject("CoroutineManager");
        _behaviour = go.AddComponent<CoroutineMonoBehaviour>();
        GameObject.DontDestroyOnLoad(go);
    }

    //Normal:        Coroutine方式,DoCoroutine(),StopCorotine()对应,缺陷:当协程未结束调用多次时,后一次调用无法执行

    #region Normal:协程方式异步获帧

    /// <summary>
    /// 调用此方法以启用协程
    /// </summary>
    /// <param name="routine">真正的协程</param>
    /// <param name="name">该协程的标记</param>
    public static void DoCoroutine(IEnumerator routine, string name = null)
    {
        // The string key is stored so StopCoroutine(string) can find the coroutine later. A
        // stopped entry is removed, but a routine that finishes on its own stays in the
        // dictionary.
        if (_behaviour != null)
        {
            string key = name;

            if (string.IsNullOrEmpty(name))
            {
                key = nameof(routine);
            }

            Coroutine coroutine = _behaviour.StartCoroutine(routine);
            coroutines[key] = coroutine;
        }
    }

    /// <summary>
    /// Coroutine重载
    /// </summary>
    /// <param name="routine"></param>
    public static Coroutine DoCoroutine(IEnumerator routine)
    {
        Coroutine coroutine;

        if (_behaviour != null)
        {
            // This overload keeps no record, so the caller must hold the returned Coroutine to
            // stop it.
            return coroutine = _behaviour.StartCoroutine(routine);
        }

        return null;
    }

    /// <summary>
    /// 调用此方法可以停止协程
    /// </summary>
    /// <param name="name"></param>
    public static void StopCoroutine(string name)
    {
        if (_behaviour != null)
        {
            if (coroutines.TryGetValue(name, out Coroutine coroutine))
            {
                // Stops the routine and forgets the key, so the same name can be registered again.
                _behaviour.StopCoroutine(coroutine);
                coroutines.Remove(name);
            }
        }
    }

    /// <summary>
    /// 重载可以直接对协程停止
    /// </summary>
    public static void StopCoroutine(Coroutine coroutine)
    {
        _behaviour.StopCoroutine(coroutine);
    }
    #endregion

    #region ⭐FrameWork:纯算法模拟获帧
    /// <summary>
    /// 模拟获帧
    /// </summary>
    /// <param name="routine"></param>
    public static IEnumerator DoFrame(IEnumerator routine)
    {
        // Queues the routine on the frame-stepping host rather than Unity's scheduler. The same
        // enumerator is returned so it can be passed to StopFrame.
        return _behaviour.Do(routine);
    }

    /// <summary>
    /// 模拟获帧
    /// </summary>
    /// <param name="routine"></param>
    public static void StopFrame(IEnumerator routine)
    {
        _behaviour.Stop(routine);
    }
    #endregion


    #region 基础协程方法
    /// <summary>
    /// 延迟调用委托
    /// </summary>
    /// <param name="act">需要延时调用的委托</param>
    /// <param name="delay">延时时间</param>
    public static void Invoke(Action act, float delay)
    {
        DoCoroutine(IEnumratorInvoke(act, delay));
    }

    private static IEnumerator IEnumratorInvoke(Action act, float delay)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 postpones the call indefinitely.
        yield return new WaitForSeconds(delay);
        act?.Invoke();
    }

    /// <summary>
    /// 延迟几帧做Action事件
    /// </summary>
    /// <param name="f"></param>
    /// <param name="action"></param>
    public static void DelayFrame(int f, Action action)
    {
        DoCoroutine(IEnumratorDelayFrame(f, action));
    }

    private static IEnumerator IEnumratorDelayFrame(int f, Action act)
    {
        // With f = 3, the action runs on the third frame after the call. With f <= 0 it runs on
        // the coroutine's first step.
        for (int i = 0; i < f; i++)
        {
            yield return null;
        }

        act?.Invoke();
    }
    #endregion
}
