using System.Text;
using TMPro;
using UnityEngine;

namespace DL.UnityExtensions
{
    /// <summary>
    /// Shortcuts on GameObjects, components and transforms. Child paths are Transform.Find paths
    /// ("Num/LabelMaxLog"); a missing child gives null or does nothing.
    /// </summary>
    public static class UnityObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component self) where T : Component
        {
            return self.gameObject.GetOrAddComponent<T>();
        }

        /// <summary>Adds T only when the object has none yet, and returns the one it has.</summary>
        public static T TryAddComponent<T>(this Component self) where T : Component
        {
            return self.gameObject.GetOrAddComponent<T>();
        }

        public static T GetChildComponent<T>(this Component self, string path) where T : Component
        {
            var child = self.transform.Find(path);
            return child != null ? child.GetComponent<T>() : null;
        }

        public static void ActivateChild(this Transform self, string path)
        {
            var child = self.Find(path);
            if (child != null) child.gameObject.SetActive(true);
        }

        public static void DeactivateChild(this Transform self, string path)
        {
            var child = self.Find(path);
            if (child != null) child.gameObject.SetActive(false);
        }

        /// <summary>Puts the object and everything below it on the named layer.</summary>
        public static void ChangeLayer(this GameObject go, string layerName)
        {
            var layer = LayerMask.NameToLayer(layerName);
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = layer;
        }

        /// <summary>The hierarchy path from the root, e.g. "Canvas/UIMain_V/Button".</summary>
        public static string FullPath(this GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (var t = go.transform.parent; t != null; t = t.parent)
                sb.Insert(0, t.name + "/");
            return sb.ToString();
        }

        public static void SetActive(this Component self, bool active)
        {
            self.gameObject.SetActive(active);
        }

        public static void SetAlpha(this TMP_Text text, float alpha)
        {
            var c = text.color;
            c.a = alpha;
            text.color = c;
        }

        /// <summary>
        /// Destroys every child. They are hidden at once and go at the end of the frame, or at once
        /// with trueDestroy.
        /// </summary>
        public static void DestroyChildren(this Transform self, bool trueDestroy = false)
        {
            for (var i = self.childCount - 1; i >= 0; i--)
            {
                var go = self.GetChild(i).gameObject;
                if (trueDestroy)
                {
                    Object.DestroyImmediate(go);
                }
                else
                {
                    go.SetActive(false);
                    Object.Destroy(go);
                }
            }
        }
    }
}
