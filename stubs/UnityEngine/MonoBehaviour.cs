// Stand-in for UnityEngine.MonoBehaviour: script base; message methods are found by name, coroutines and Invoke run on the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = value == null ? Messages.Call(this, methodName, out _) : Messages.Call(this, methodName, out _, value);
            return r is IEnumerator e ? StartCoroutine(e) : null;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutine(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineHost.StopCoroutine(this, null, routine); }
        public void StopAllCoroutines() => EngineHost.StopCoroutine(this, null, null);

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);
        public bool IsInvoking() => EngineHost.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineHost.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
