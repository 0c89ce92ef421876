/*
 * Base MonoBehaviour with shared helpers: toggling and bulk activation of objects, setting
 * TextMeshPro labels, bit tests on layer masks, resetting transforms and an IMGUI editor for
 * HugeNum values. Awake and OnDestroy are empty virtual hooks that SysBase builds on.
 * EditorSetDirty has an empty body, so the calls to it made after activation changes have no
 * effect.
 */
using DORLABEX.Math;
using DORLABEX.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// 巨怪，大部分功能都在这里
    /// </summary>
    public class MonoBase : MonoBehaviour
    {
        protected bool HungeNumDetail = false;

        protected virtual string Tag
        {
            get { return "MonoBase"; }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Toggles each object independently, so a mixed list stays mixed.
        /// </summary>
        public void SetActiveTurn(List<GameObject> gos)
        {
            if(null == gos)
            {
                return;
            }
            gos.ForEach(go =>
            {
                SetActiveTurn(go);
            });
        }

        public void SetActiveTurn(GameObject go)
        {
            if(null == go)
            {
                return;
            }
            go.SetActive(!go.activeSelf);
            EditorSetDirty(go);
            return;
        }

        /// <summary>
        /// Collects direct children only, in sibling order. Grandchildren are not included.
        /// </summary>
        public static List<GameObject> GetChild(Transform trans)
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < trans.childCount; i++)
            {
                list.Add(trans.GetChild(i).gameObject);
            }
            return list;
        }

        /// <summary>
        /// Unlike the array overloads below, this list version does not skip null entries.
        /// </summary>
        public static void SetActive(List<GameObject> objs, bool isActive)
        {
            if(null == objs)
            {
                return;
            }
            GameObject go;
            for (int i = 0; i < objs.Count; i++)
            {
                go = objs[i];
                go.SetActive(isActive);
                EditorSetDirty(go);
            }
        }

        public static void SetLabel(List<TextMeshProUGUI> lables, string t)
        {
            if(null == lables)
            {
                return;
            }
            lables.ForEach(text => 
            {
                text.text = t;
            });
        }

        /// <summary>
        /// 成功设置返回true 否则 为false, 需要调试的时候使用
        /// </summary>
        public static bool SetLabel(Component com, string str)
        {
            // Looks for the TextMeshProUGUI only on the component's own object, not on its
            // children.
            if (null != com && com.transform.TryGetComponent(out TextMeshProUGUI uiText))
            {
                uiText.text = str;
                return true;
            }
            return false;
        }

        public static void SetLabel(TextMeshProUGUI text, string str)
        {
            if (null == text)
            {
                Debug.LogWarning("null TextMeshProUGUI when you want set str: \" " + str + "\"");
                return;
            }
            text.text = str;
        }

        /// <summary>
        /// Null arrays are ignored, and null elements are skipped one by one.
        /// </summary>
        public static void SetActive(Component[] objs, bool isActive)
        {
            if (objs == null)
            {
                return;
            }
            for (int i = 0; i < objs.Length; i++)
            {
                Component component = objs[i];
                if (component != null)
                {
                    component.gameObject.SetActive(isActive);
                }
            }
        }

        public static void SetActive(GameObject[] objs, bool isActive)
        {
            if (objs == null)
            {
                return;
            }
            for (int i = 0; i < objs.Length; i++)
            {
                GameObject gameObject = objs[i];
                if (gameObject != null)
                {
                    gameObject.SetActive(isActive);
                }
            }
        }

        public static void SetActive(Component com, bool isActive)
        {
            com.gameObject.SetActive(isActive);
        }

        public static void SetActive(GameObject go, bool isActive)
        {
            go.SetActive(isActive);
        }

        /// <summary>
        /// Changes only direct children; the parent's own active state is left as it is.
        /// </summary>
        public static void SetChildActive(GameObject go, bool isActive)
        {
            int i = 0, count = go.transform.childCount;
            for (; i < count; i++)
            {
                go.transform.GetChild(i).gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// 判断此物体是否为该层
        /// </summary>
        public static bool LayerCheck(int mask, int layerId)
        {
            // True when the layer's bit is already set in the mask. Example: mask 0b1010 with
            // layer 1 gives 0b1010 | 0b10 = 0b1010, so true; layer 0 gives 0b1011, so false.
            return mask == (mask | 1 << layerId);
        }

        public static void ResetTrans(GameObject go)
        {
            ResetTrans(go.transform);
        }

        /// <summary>
        /// Resets local values only, so the world pose still follows the parent.
        /// </summary>
        public static void ResetTrans(Component com)
        {
            com.transform.localRotation = Quaternion.identity;
            com.transform.localPosition = Vector3.zero;
            com.transform.localScale =Vector3.one;
        }

        /// <summary>
        /// The default alpha of 0 makes the text fully transparent.
        /// </summary>
        public static void SetAlpha(TextMeshProUGUI t,float a = 0)
        {
            var color = t.color;
            color.a = a;
            t.color = color;
        }


        #region GUI

        /// <summary>
        /// The S button toggles the detail rows for this instance. The value is returned so the
        /// caller can store the edits.
        /// </summary>
        HugeNum DrawHugeNum(HugeNum value)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("S", GUILayout.Width(20)))
            {
                HungeNumDetail = !HungeNumDetail;
            }
            GUILayout.Label($"v:【{value}】", GUILayout.Width(120));
            GUILayout.EndHorizontal();
            if (HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("e:", GUILayout.Width(10));
                var str = GUILayout.TextField(value.exponent.ToString());
                // The exponent and significand are each written back only when their field parses,
                // so partial or invalid typing leaves the previous number.
                if (int.TryParse(str, out int exponent))
                {
                    value.exponent = exponent;
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("s:", GUILayout.Width(10));
                var str2 = GUILayout.TextField(value.significand.ToString());
                if (long.TryParse(str2, out long significand))
                {
                    value.significand = significand;
                }
                GUILayout.EndHorizontal();
            }
            return value;
        }

        #endregion

        #region 编辑器函数，必须要LocalVersion下才会执行到
        public void EditorSetDirty(List<GameObject> gos)
        {
            if (null == gos)
            {
                return;
            }
            gos.ForEach(go => { EditorSetDirty(go); });
            return;
        }

        public static void EditorSetDirty(GameObject go)
        {
        }

        #endregion
    }
}
