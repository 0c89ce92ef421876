// Stand-in for UnityEngine.GameObject: holds components (Transform first), active state, tag, layer and its scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;            // prefab template / placeholder: never active in a scene
        internal bool m_IsPlaceholder;      // blank placeholder made by Resources
        internal SceneData m_Scene;         // meaningful on root objects
        internal Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = EngineHost.SceneForNewObject();
            EngineHost.Register(this);
            EngineHost.AttachComponent(this, new Transform(), false);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            if (!isAsset) m_Scene = EngineHost.SceneForNewObject();
            EngineHost.Register(this);
            EngineHost.AttachComponent(this, new Transform(), false);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string can be stored as the tag here, whereas Unity throws a UnityException when the
        /// tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                {
                    var go = t.m_GameObject;
                    if (!go.m_ActiveSelf || go.m_Destroyed) return false;
                    if (t.m_Parent == null) return !go.m_IsAsset;
                }
                return false;
            }
        }
        /// <summary>activeSelf of this object and all its parents (prefab templates included, unlike activeInHierarchy).</summary>
        internal bool ActiveInTree
        {
            get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; }
        }
        public Scene scene => new Scene(m_Transform.root.m_GameObject.m_Scene);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineHost.Wake(this);
            else if (was && !now) EngineHost.Sleep(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => EngineHost.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); CollectComponents(l, false, false); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); CollectComponents(results, false, false); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); CollectComponents(l, true, includeInactive);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectComponents(l, true, includeInactive); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectComponents(results, true, includeInactive); }
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent) { var c = t.m_GameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.ActiveInTree) t.m_GameObject.CollectComponents(l, false, true);
            return l.ToArray();
        }

        internal void CollectComponents<T>(List<T> list, bool recurse, bool includeInactive)
        {
            if (recurse && !includeInactive && !ActiveInTree) return;
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
            if (!recurse) return;
            foreach (var child in m_Transform.m_Children) child.m_GameObject.CollectComponents(list, true, includeInactive);
        }

        public static GameObject Find(string name)
        {
            foreach (var o in EngineHost.SceneObjects(typeof(GameObject), false))
            {
                var go = (GameObject)o;
                if (name.Contains('/') ? PathMatches(go.m_Transform, name) : go.name == name) return go;
            }
            return null;
        }

        private static bool PathMatches(Transform t, string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
                if (t == null || t.name != parts[i]) return false;
            return !rooted || t == null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// Any tag is accepted, so a tag that no object has gives null here, whereas Unity throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var o in EngineHost.SceneObjects(typeof(GameObject), false)) if (((GameObject)o).tag == tag) return (GameObject)o;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, whereas Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var o in EngineHost.SceneObjects(typeof(GameObject), false)) if (((GameObject)o).tag == tag) l.Add((GameObject)o);
            return l.ToArray();
        }
    }
}
