#define __VALIDATE__

using UnityEngine;
using UnityEngine.UI;

public class ToastForDebug : MonoBehaviour
{
    private static ToastForDebug _instance;
    private static bool _exists;
    private static bool _quit;

    public static void Create(string message, float duration,
        int position, Color color)
    {
#if __VALIDATE__
        if(_quit) return;
#endif
        LazyInit();

        if (_exists)
        {
            _instance.MakeToast();
        }
    }
    
    public static void Clear()
    {
        if (_exists)
            _instance.ClearToasts();
    }

    private static void LazyInit()
    {
        if (!_exists) {
#if __VALIDATE__
            if(_quit) return;
#endif


            var typeName = typeof(ToastForDebug).Name;
            _instance = new GameObject("[" + typeName + "]")
                .AddComponent<ToastForDebug>();
            _exists = true;
        }
    }
    
    private void MakeToast()
    {

    }

    private void ClearToasts()
    {

    }

    #region Unity events and callbacks
    void Awake()
    {
        if (!_exists)
        {
            _instance = this;
            _exists = true;
            DontDestroyOnLoad(gameObject);
        }
    }
 
    void Start()
    {

    }
 
    void Update()
    {

    }

    void OnApplicationQuit()
    {
        _quit = true;
    }

    void OnDestroy()
    {
        if (_exists && _instance == this)
        {
            _exists = false;
            _instance = null;
        }
    }
    #endregion Unity events and callbacks
}
