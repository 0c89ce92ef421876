/*
 * Editor-creatable asset holding fish configuration as two HugeNum values.
 */
using UnityEngine;
using DORLABEX.Math;

namespace FishIdle
{
    // 创建游戏玩法数据的SO
    /// <summary>
    /// 游戏玩法数据的SO
    /// </summary>
    [CreateAssetMenu(fileName = "GamePlaySO", menuName = "DORLABEX/GamePlay", order = 0)]
    public class GamePlaySO : ScriptableObject
    {
        /// <summary>
        /// 鱼种类数据
        /// </summary>
        [System.Serializable]
        public class FC_FishDataConf
        {
            /// <summary>
            /// HugeNum is a serializable struct, so Unity stores its public significand and
            /// exponent fields.
            /// </summary>
            public HugeNum fish;
            public HugeNum fishMaterial;
        }

        public FC_FishDataConf fcFishDataConf;
    }
}
