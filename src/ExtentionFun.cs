using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DORLABEX.Math;
using System.Linq;
using FishIdle;
using System;


public static class ExtentionFun
{
    private const byte k_MaxByteForOverexposedColor = 191;
    private static string TAG = "CLOG";

    //------------string--------------------------------

    public static int ToInt(this string str)
    {
        return int.Parse(str);
    }

    //------------GameObject-------------

    /// <summary> 激活对象反转 </summary>
    /// <param name="obj"></param>
    public static void SwitchActive(this GameObject obj)
    {
        obj.SetActive(!obj.activeSelf);  // 获取激活状态并取反
    }


    //------------Transfrom-------------
    /// <summary> 查找指定子物体上的组件 </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <param name="transName"></param>
    /// <returns></returns>
    public static T Find<T>(this Transform trans, string transName)
    {
        return trans.Find(transName).GetComponent<T>();
    }

    /// <summary> 固定X坐标的方便参考vector3 </summary>
    public static Vector3 ChangeXToWorld(this Transform trans, float x)
    {
        return new Vector3(x, trans.position.y, trans.position.z);
    }

    /// <summary> 固定Y坐标的方便参考vector3 </summary>
    public static Vector3 ChangeYToWorld(this Transform trans, float y)
    {
        return new Vector3(trans.position.x, y, trans.position.z);
    }

    /// <summary> 固定Z坐标的方便参考vector3 </summary>
    public static Vector3 ChangeZToWorld(this Transform trans, float z)
    {
        return new Vector3(trans.position.x, trans.position.y, z);
    }


    //-----------vector3-----------------

    /// <summary> 修改Z <summary>
    public static Vector3 SetZ(this Vector3 selfV3, float z)
    {
        selfV3 = new Vector3(selfV3.x, selfV3.y, z);
        return selfV3;
    }

    //--------------hugenum--------------------

    public static HugeNum ToHugeNum(this string selfNum)
    {
        return new HugeNum(selfNum);
    }

    /// <summary>
    /// 查找父物体
    /// </summary>
    /// <param name="trans"></param>
    public static Transform FindOfParent(this Transform trans, string parentName)
    {
        Transform parentTrans = trans.parent;
        while (parentTrans || trans.parent)
        {
            if (parentTrans.name == parentName)
            {
                return parentTrans;
            }
            if (!parentTrans.parent)
            {
                break;
            }
            parentTrans = parentTrans.parent;
        }
        throw new System.Exception("当前" + trans.name + "对象无" + parentName + "父物体");
    }

    public static void Push(this GameObject go)
    {
        MonoPool.Push(go);
    }

    public static void ResetTrans(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    public static void ClearAllChild(this Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
    }

    public static T GetTable<T>(this SysBase sysBase) where T : ScriptableObject
    {
        return sysBase.TotalCsvTablesSo.GetTable<T>();
    }

    #region 打印工具
    public static void printC(this MonoBehaviour mono, string content, Color color)   // 给mono设置输出颜色
    {
        CLog(content, color);
    }

    public static void printC(this MonoBehaviour mono, string content)
    {
        CLog(content, Color.green);
    }

    public static void CLog(this string selfString, Color color, string tag = null)  // 按调试要求给self(string)设置输出颜色
    {
#if UNITY_EDITOR
        if (GameConfig.Instance().IsPrint())
        {
            if (tag == null)
            {
                tag = TAG;
            }
            Debug.Log(string.Format("CLOG[{0}]:<color=#{1}>{2}</color>", tag, ColorToHex(color), selfString));
        }
#elif UNITY_IOS
        if (GameConfig.Instance().IsPrint())
        {
            if (tag == null)
            {
                tag = TAG;
            }
            Debug.LogFormat("CLOG[{0}]:<color=#{1}>{2}</color>", tag, ColorToHex(color), selfString);
        }
#elif UNITY_ANDROID

#endif
    }
    public static void CLog(this string selfString, string tag = null)
    {
#if UNITY_EDITOR
        if (GameConfig.Instance().IsPrint())
        {
            if (tag == null)
            {
                tag = TAG;
            }
            Debug.Log(string.Format("CLOG[{0}]:<color=#{1}>{2}</color>", tag, ColorToHex(Color.yellow), selfString));
        }
#elif UNITY_IOS
        if (GameConfig.Instance().IsPrint())
        {
            if (tag == null)
            {
                tag = TAG;
            }
            Debug.LogFormat("CLOG[{0}]:<color=#{1}>{2}</color>", tag, ColorToHex(Color.yellow), selfString);
        }
#elif UNITY_ANDROID

#endif

    }


    private static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255);
        int g = Mathf.RoundToInt(color.g * 255);
        int b = Mathf.RoundToInt(color.b * 255);
        int a = Mathf.RoundToInt(color.a * 255);

        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
    }
    #endregion
    //---------------------- 项目扩展

    /// <summary> 计算分页数 </summary>
    public static int PageCount(int total, int onceCount)
    {
        int count = total / onceCount;

        if (total % onceCount != 0)
            return count + 1;
        else
            return count;
    }

    /// <summary>
    /// 寻找最顶级父对象 注意 : 找不到带有该tag的对象时返回null
    /// </summary>
    /// <param name="transform"></param>
    /// <returns>transform.parent</returns>
    public static Transform RootParent(this Transform transform, string tag)
    {
        Transform parent = transform;
        while (!parent.CompareTag(tag))
        {
            if (parent.parent == null)
            {
                return null;
            }
            parent = parent.parent;
        }
        return parent;
    }

    public static T RootParent<T>(this Transform transform) where T : Component
    {
        Transform parent = transform;

        while (parent.GetComponent<T>() == null)
        {
            if (parent.parent != null)
            {
                parent = parent.parent;
            }
            else
            {
                // 没有找到 返回空
                return default;
            }
        }
        return parent.GetComponent<T>();
    }

    /// <summary>
    /// 将目标颜色分解为基本颜色和曝光
    /// </summary>
    /// <param name="linearColorHdr">目标颜色</param>
    /// <param name="baseLinearColor">基本颜色</param>
    /// <param name="exposure">曝光</param>
    public static void DecomposeHdrColor(Color linearColorHdr, out Color32 baseLinearColor, out float exposure)
    {
        baseLinearColor = linearColorHdr;

        float maxComponent = linearColorHdr.maxColorComponent;

        // 黑色、非HDR色、纯白色等情况 通通返回基本颜色
        if (maxComponent == 0f || (maxComponent <= 1f && maxComponent >= 0.003921569f))
        {
            exposure = 0;
            baseLinearColor.r = (byte)(Mathf.RoundToInt(linearColorHdr.r * 255f));
            baseLinearColor.g = (byte)(Mathf.RoundToInt(linearColorHdr.g * 255f));
            baseLinearColor.b = (byte)(Mathf.RoundToInt(linearColorHdr.b * 255f));
            return;
        }

        float iDEALMAXBASECOMPONENT = k_MaxByteForOverexposedColor / 255f;
        float rescaleFactor = iDEALMAXBASECOMPONENT / maxComponent;
        exposure = Mathf.Log(1f / rescaleFactor) / Mathf.Log(2f);
        baseLinearColor.r = (byte)Math.Min(k_MaxByteForOverexposedColor, Mathf.CeilToInt(rescaleFactor * linearColorHdr.r * 255f));
        baseLinearColor.g = (byte)Math.Min(k_MaxByteForOverexposedColor, Mathf.CeilToInt(rescaleFactor * linearColorHdr.g * 255f));
        baseLinearColor.b = (byte)Math.Min(k_MaxByteForOverexposedColor, Mathf.CeilToInt(rescaleFactor * linearColorHdr.b * 255f));
    }

    /// <summary>
    /// 当装备穿戴在英雄身上后，英雄原始模型会按照装备X轴和Z轴最长的轴的长度缩放
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetScaleFromRender(GameObject go, out float y)
    {
        float scaleAxis = 1;
        y = float.NegativeInfinity;
        if (go != null)
        {
            var smcList = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (smcList != null && smcList.Length > 0)
            {
                foreach (var smc in smcList)
                {
                    float skinX = smc.bounds.max.x - smc.bounds.min.x;
                    float skinZ = smc.bounds.max.z - smc.bounds.min.z;
                    y = y > smc.bounds.max.y ? y : smc.bounds.max.y;
                    if (skinZ > skinX)
                    {
                        scaleAxis = scaleAxis > skinZ ? scaleAxis : skinZ;
                    }
                    else
                    {
                        scaleAxis = scaleAxis > skinX ? scaleAxis : skinX;
                    }
                }
            }
            else
            {
                var mrList = go.GetComponentsInChildren<MeshRenderer>();
                if (mrList != null && mrList.Length > 0)
                {
                    foreach (var mr in mrList)
                    {
                        float skinX = mr.bounds.max.x - mr.bounds.min.x;
                        float skinZ = mr.bounds.max.z - mr.bounds.min.z;
                        y = y > mr.bounds.max.y ? y : mr.bounds.max.y;
                        if (skinZ > skinX)
                        {
                            scaleAxis = scaleAxis > skinZ ? scaleAxis : skinZ;
                        }
                        else
                        {
                            scaleAxis = scaleAxis > skinX ? scaleAxis : skinX;
                        }
                    }
                }
            }

        }
        return new Vector3(scaleAxis, scaleAxis, scaleAxis);
    }

    public static void GetAllComponents<T>(this Transform transform, List<T> list) where T : Component
    {
        var t = transform.GetComponent<T>();
        if (null != t && null != t)
        {
            list.Add(t);
        }

        if (transform.childCount > 0)
        {
            foreach (Transform childTransform in transform)
            {
                GetAllComponents(childTransform, list);
            }
        }
    }

    #region animator拓展方法
    /// <summary>
    /// 获取指定动画的时长
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static float GetAnimatorClipLength(this Animator animator, string clipName)
    {
        float result = 0f;
        if (animator == null)
            return result;
        var clips = animator.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; ++i)
        {
            if (clips[i].name == clipName)
            {
                result = clips[i].length;
                break;
            }
        }
        return result;
    }
    #endregion

    #region transform拓展方法
    /// <summary>
    /// 销毁指定子物体
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="_immediate"></param>
    public static void DestroyChildren(this Transform tran, bool _immediate)
    {
        int len = tran.childCount;
        if (len == 0) return;

        GameObject[] gos = new GameObject[len];

        for (int i = len - 1; i >= 0; i--)
        {
            gos[i] = tran.GetChild(i).gameObject;
            gos[i].SetActive(false);
        }

        while (tran.childCount > 0)
        {
            GameObject go = tran.GetChild(0).gameObject;
            if (_immediate)
                GameObject.DestroyImmediate(go);
            else
            {
                go.transform.SetParent(null, false);
                GameObject.Destroy(go);
            }
        }
    }
    #endregion

    #region HugeNum拓展方法
    public static bool IsEquality(this HugeNum value, HugeNum arg)
    {
        return (value - arg).IsZero() || (arg - value).IsZero();
    }
    #endregion
}
