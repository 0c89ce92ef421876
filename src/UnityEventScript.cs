/*
 * Exposes Unity's Destroy as public instance methods for this script's own game object, any given
 * game object or any given component.
 */
using DL.Cache;
using UnityEngine;

/// <summary>
/// 用于交互控制的工具类
/// </summary>
public class UnityEventScript : MonoBehaviour
{
    /// <summary>
    /// 自销毁
    /// </summary>
    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void DestroyGameObject(GameObject go)
    {
        Destroy(go);
    }

    public void DestroyComponent(Component go)
    {
        Destroy(go);
    }
}
