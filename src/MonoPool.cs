/*
 * Pools GameObjects by prefab name in a static dictionary of stacks. Allocate reuses a stacked
 * instance when there is one. Otherwise it instantiates the prefab under the given parent, or
 * under a lazily created root named pool, and names the copy after the prefab. Push deactivates an
 * object and stacks it under its current name. An object is pooled only if Allocate has already
 * created a stack for that name; otherwise Push destroys it. Clear destroys every stacked instance
 * and forgets all names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//通用物体对象池，由MonoBehaviour挂脚本组成
public static class MonoPool
{
    /// <summary>
    /// This object is created once under the pool root; nothing in the pool itself reads it.
    /// </summary>
    public static GameObject tempHit;//碰撞信息获取的位置
    static GameObject pool;
    static Dictionary<string, Stack<GameObject>> dict = new Dictionary<string, Stack<GameObject>>();

    public static GameObject Allocate(GameObject prefab, Transform father = null)
    {
        if (pool == null)
        {
            pool = new GameObject("pool");
        }
        if (tempHit == null)
        {
            tempHit = new GameObject("tempHit");
            tempHit.transform.SetParent(pool.transform);
        }

        string name = prefab.name;
        // A reused instance keeps the parent and transform it had when pushed; father applies only
        // to newly instantiated copies.
        father = father == null ? pool.transform : father;
        if (dict.ContainsKey(name))
        {
            if (dict[name].Count > 0)
            {
                // Stacks are last-in, first-out, so the most recently pushed object comes back
                // first.
                var temp = dict[name].Pop();
                temp.gameObject.SetActive(true);
                return temp;
            }
            else
            {
                GameObject go1 = GameObject.Instantiate(prefab, father);
                // Renaming removes Unity's (Clone) suffix, so Push later finds the same dictionary
                // key.
                go1.name = name;
                return go1;
            }
        }
        else
        {
            dict.Add(name, new Stack<GameObject>());
            GameObject go = GameObject.Instantiate(prefab, father);
            go.name = name;
            return go;
        }
    }
    public static T Allocate<T>(GameObject prefab, Transform father = null)
    {
        // If the component is missing, the method returns default, but the allocated object stays
        // active and outside the pool.
        if (Allocate(prefab, father).TryGetComponent(out T t))
        {
            return t;
        }
        return default;
    }

    public static GameObject Allocate(GameObject prefab, Vector3 position, Quaternion quaternion)
    {
        // New copies go under the pool root, and position and rotation are then set in world
        // space.
        var go = Allocate(prefab);
        go.transform.position = position;
        go.transform.rotation = quaternion;

        return go;
    }

    public static T Allocate<T>(GameObject prefab, Vector3 position, Quaternion quaternion)
    {
        if (Allocate(prefab, position, quaternion).TryGetComponent(out T t))
        {
            return t;
        }
        return default;

    }

    public static void Push(GameObject projectile)
    {
        if (projectile == null)
        {
            return;
        }

        string name = projectile.gameObject.name;
        projectile.gameObject.SetActive(false);
        // The lookup uses the object's current name, so a renamed object is destroyed rather than
        // pooled.
        if (dict.ContainsKey(name))
        {
            dict[name].Push(projectile);
        }
        else
        {
            GameObject.Destroy(projectile);
        }
    }


    //强制销毁对象池
    public static void Clear()
    {
        // Only stacked, inactive objects are destroyed. Objects handed out and not yet pushed
        // survive, and pushing them later destroys them because their name's stack is gone.
        foreach (var item in dict)
        {
            while (item.Value != null && item.Value.Count > 0)
            {
                GameObject.Destroy(item.Value.Pop());
            }
        }
        dict.Clear();
    }
}
