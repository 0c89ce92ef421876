/*
 * Registry of assets under Resources/SOAssets. OnEnable sets that path once, guarded by the
 * serialized Inited flag. Each calls RefreshLoad on assets that implement IRefreshLoad and logs
 * the others. GetAsset scans SOLis in order for an asset with the given name.
 */
using UnityEngine;
namespace FishIdle
{
    [CreateAssetMenu(fileName = "TotalAssetSO", menuName = "DL/总资源表", order = -100)]
    public class TotalAssetSO : SOMgrBase
    {
        private void OnEnable()
        {
            if (!this.Inited)
            {
                this.Inited = true;
                this.path = "SOAssets";
            }
        }

        protected override void Each(ScriptableObject t)
        {
            if (t is IRefreshLoad so)
            {
                var str = t.GetType().Name;
                Debug.Log("可以" + str);
                so.RefreshLoad();
            }
            else
            {
                Debug.Log("不可以");
            }

        }


        public T GetAsset<T>(string _name) where T : ScriptableObject
        {
            for (int i = 0; i < this.SOLis.Count; i++)
            {
                var so = this.SOLis[i];
                if (null != so)
                {
                    if (string.Equals(_name, so.name))
                        return so as T;
                }
                else
                {
                    // Null entries are logged and skipped, and the scan continues.
                    Debug.LogError($"资源确实 {typeof(TotalAssetSO)} {this.name}");
                }
            }

            Debug.LogError($"没有找到 {typeof(T)} {_name}");
            return default;
        }
    }
}
