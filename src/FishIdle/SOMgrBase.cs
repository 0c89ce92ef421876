/*
 * Base for asset registries. RefreshSO loads every ScriptableObject under path, relative to a
 * Resources folder, into SOLis and then calls AfterRefreshSo. RefreshSOData passes each loaded
 * asset to Each. Subclasses override Each to act per asset and use SODic as a name-keyed cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using DORLABEX.Util;
namespace FishIdle
{
    [Serializable]
    public class SODicItem
    {
        public string key;
        public ScriptableObject value;
    }
    public class SOMgrBase : ScriptableObject
    {
        public bool Inited;
        public List<ScriptableObject> SOLis = new List<ScriptableObject>();
        public List<SODicItem> SODic = new List<SODicItem>();
        public string path = "SOCSVTable";

        private void RefreshSO()
        {
            // Replaces the whole list on each refresh; assets already removed from the folder drop
            // out.
            this.SOLis = Resources.LoadAll<ScriptableObject>(path).ToList();
            this.AfterRefreshSo();
        }

        protected virtual void AfterRefreshSo()
        {
        }

        private void RefreshSOData()
        {
            this.SOLis.ForEach(so => { Each(so); });
        }

        protected virtual void Each(ScriptableObject so)
        {
        }
    }
}
