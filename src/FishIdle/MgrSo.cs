/*
 * Holds the three ScriptableObject roots for tables, assets and configuration. Inspector
 * references are used when set; otherwise Init loads each root from Resources by its type name.
 */
using UnityEngine;

namespace FishIdle
{

	public class MgrSO : MonoBehaviour
	{
        public TotalCSVTablesSO csvTablesSo;
        public TotalAssetSO totalAssetSo;
        public TotalConfSO totalConfSO;

        public T GetTable<T>() where T : ScriptableObject
        {
            return csvTablesSo.GetTable<T>();
        }

        public void Init()
        {
            OffLineInit();
        }

        void OffLineInit()
        {
            // Only csvTablesSo is checked. When it is assigned, none of the three roots are
            // loaded.
            if (null == csvTablesSo)
            {
                csvTablesSo = Load<TotalCSVTablesSO>();
                totalAssetSo = Load<TotalAssetSO>();
                totalConfSO = Load<TotalConfSO>();
            }
        }

        static T Load<T>() where T : ScriptableObject
        {
            return Resources.Load<T>(typeof(T).Name);
        }
    }
}
