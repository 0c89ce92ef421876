/*
 * A config asset that, after a refresh, adds every ScriptableObject under each SOConf/child path
 * in Resources to SOLis, and finds configs by type and name with a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GateDF;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FishIdle
{
	[CreateAssetMenu(fileName = "TotalConfSO", menuName = "DL/总Conf表", order = -100)]
	public class TotalConfSO : SOMgrBase
	{
		public List<string> childPaths = new List<string>();

		private void OnEnable()
		{
			// The Resources root is set to SOConf only on an enable where Inited is still false.
			if (!Inited)
			{
				Inited = true;

				path = "SOConf";
			}
		}

		protected override void AfterRefreshSo()
		{
			for (int i = 0; i < childPaths.Count; i++)
			{
				var t  = childPaths[i];
				var ls = Resources.LoadAll<ScriptableObject>(path + "/" + t).ToList();
				Debug.Log(ls.Count);
				SOLis.AddRange(ls);
			}
		}


		#region 基础表获取方法

		public T LoadConf<T>(string _name) where T : ScriptableObject
		{
			for (int i = 0; i < SOLis.Count; i++)
			{
				var t = SOLis[i];
				if (t is T && string.Equals(t.name, _name))
				{
					return t as T;
				}
			}

			Debug.LogError($"没有找到 {typeof(T)}  {_name}");
			return null;
		}

		/// <summary>
		/// The class name is used as the asset name, so the asset must be named exactly like its
		/// type; if none matches, an error is logged and null is returned.
		/// </summary>
		public T LoadConf<T>() where T : ScriptableObject
		{
			var _name = typeof(T).Name;
			for (int i = 0; i < SOLis.Count; i++)
			{
				var t = SOLis[i];
				if (t is T && string.Equals(t.name, _name))
				{
					return t as T;
				}
			}

			Debug.LogError($"没有找到 {typeof(T)}  {_name}");
			return null;
		}

		#endregion
	}
}
