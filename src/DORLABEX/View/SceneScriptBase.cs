using System.Collections.Generic;
using DORLABEX.UI;
using UnityEngine;

namespace DORLABEX.View
{
    /// <summary>
    /// The root script of a scene. It registers itself under its scene's name in Awake, so other
    /// scripts reach it with GetSceneScript(scene name).
    /// </summary>
    public class SceneScriptBase : MonoBehaviour
    {
        private static readonly Dictionary<string, SceneScriptBase> _sceneScripts = new Dictionary<string, SceneScriptBase>();
        private string _sceneName;

        protected virtual void Awake()
        {
            _sceneName = gameObject.scene.name;
            _sceneScripts[_sceneName] = this;
        }

        protected virtual void OnDestroy()
        {
            SceneScriptBase current;
            if (_sceneName != null && _sceneScripts.TryGetValue(_sceneName, out current) && current == this)
            {
                _sceneScripts.Remove(_sceneName);
            }
        }

        /// <summary>
        /// null when no scene script of that scene has woken.
        /// </summary>
        public static SceneScriptBase GetSceneScript(string sceneName)
        {
            SceneScriptBase sceneScript;
            _sceneScripts.TryGetValue(sceneName, out sceneScript);
            return sceneScript;
        }

        /// <summary>
        /// The UIDirector above the object, else the one under its scene's script, else the one
        /// active in the loaded scenes.
        /// </summary>
        public static UIDirector GetUIDirector(GameObject go)
        {
            UIDirector director = go.GetComponentInParent<UIDirector>();
            if (director == null)
            {
                SceneScriptBase sceneScript = GetSceneScript(go.scene.name);
                if (sceneScript != null)
                {
                    director = sceneScript.GetComponentInChildren<UIDirector>(true);
                }
            }
            if (director == null)
            {
                director = FindObjectOfType<UIDirector>();
            }
            return director;
        }
    }
}
