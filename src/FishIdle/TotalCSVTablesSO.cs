/*
 * Registry of CSV-backed tables under Resources/SOCSVTable. Each calls Read on assets that
 * implement ITableRW, but skips one table by its type name. GetTable first checks the SODic cache
 * by type name. Otherwise it scans SOLis for an asset whose exact runtime type name matches,
 * caches it and returns it. A subclass of T does not match.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "TotalCSVTablesSO", menuName = "DL/总CSV表", order = -100)]
    public class TotalCSVTablesSO : SOMgrBase
    {
        private void OnEnable()
        {
            if (!this.Inited)
            {
                this.Inited = true;
                this.path = "SOCSVTable";
            }
        }

        protected override void Each(ScriptableObject t)
        {
            if (t is ITableRW so)
            {
                var str = t.GetType().Name;
                // Comparison is on the short type name, so any type named ProductTable is skipped,
                // whatever its namespace.
                if(string.Equals(str, "ProductTable")) {
                    return;
                }
                Debug.Log("可以" + str);
                so.Read();
            }
            else
            {
                Debug.Log("不可以");
            }
        }

        public T GetTable<T>() where T : ScriptableObject
        {

            string tStr = typeof(T).Name;
            // Cache hit: a table found once is never searched for again.
            var re = this.SODic.FirstOrDefault(t => string.Equals(t.key, tStr));
            if (re != null)
            {
                return re.value as T;
            }
            for (int i = 0; i < this.SOLis.Count; i++)
            {
                var so = this.SOLis[i];
                // Entries are dereferenced without a null check, so every SOLis entry must be
                // non-null.
                if (!string.Equals(tStr, so.GetType().Name))
                {
                    continue;
                }

                {
                    var t = so as T;

                    // Caches under the type name so the next call for the same T returns through
                    // the lookup above.
                    this.SODic.Add(new SODicItem { key = tStr, value = t });
                    Debug.Log(tStr);
                    return t;
                }
            }

            Debug.LogError($"没有找到SO文件 {tStr}");
            return default;
        }

        public SkinTable SkinTable()
        {
            return this.GetTable<SkinTable>();
        }
    }
}
