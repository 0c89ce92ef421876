// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): scenes are built in code by the builders
// registered with EngineHost.RegisterScene; loading runs the builder, unloading destroys the scene's objects.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        internal readonly int handle = ++s_NextHandle;
        internal string name;
        internal bool isLoaded;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.name;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;
        public int handle => m_Data?.handle ?? 0;
        public bool IsValid() => m_Data != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() { var l = new List<GameObject>(); GetRootGameObjects(l); return l.ToArray(); }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (m_Data != null) EngineHost.CollectRoots(m_Data, rootGameObjects);
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static int sceneCount => EngineHost.LoadedScenes().Count;
        public static Scene GetActiveScene() => new Scene(EngineHost.ActiveScene(false));
        public static Scene GetSceneAt(int index) => new Scene(EngineHost.LoadedScenes()[index]);
        public static Scene GetSceneByName(string name)
        {
            foreach (var s in EngineHost.LoadedScenes()) if (s.name == name) return new Scene(s);
            return default;
        }
        public static void LoadScene(string sceneName) => EngineHost.LoadSceneNow(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.LoadSceneNow(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => EngineHost.LoadSceneAsync(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => EngineHost.UnloadScene(scene.m_Data);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        /// <summary>
        /// Only the root check is made, so a default (invalid) Scene just sets the object's scene
        /// to null, while Unity throws for an invalid scene.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) { Debug.LogError("Gameobject is not a root in a scene"); return; }
            go.m_Scene = scene.m_Data;
        }
    }
}
