using UnityEngine;

namespace DORLABEX.Util
{
    /// <summary>
    /// One instance of T for the whole game, reached through the inherited static Instance
    /// (DataManager.Instance is MBSingleton&lt;DataManager&gt;.Instance). The first access finds the
    /// object in the scene or creates one named after T; its Awake keeps it and calls
    /// SingletonAwake. A destroyed instance compares equal to null, so the next access makes a new one.
    /// </summary>
    public abstract class MBSingleton<T> : MonoBehaviour where T : MBSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    // Awake runs inside AddComponent and sets _instance before SingletonAwake, so
                    // Instance read from SingletonAwake already returns this object.
                    T created = new GameObject(typeof(T).Name).AddComponent<T>();
                    if (_instance == null)
                    {
                        _instance = created;
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
            if (_instance == this)
            {
                SingletonAwake();
            }
        }

        protected virtual void SingletonAwake()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
