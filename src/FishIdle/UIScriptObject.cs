using UnityEngine;
using DL;
using DORLABEX.Util;

namespace FishIdle
{
    /// <summary>
    ///     场景里的子物体可能来源不同
    ///     - 例如小船是单独的预设体，钓鱼界面也是单独的预设体  
    ///     - 都需要进行一次交互动画，不面向对象的做法是维护一个引用 FishingBarMgr fishingBarMgr;
    /// </summary>
    public class UIScriptObject : MonoBehaviour
    {
        /// <summary>
        ///     钓鱼界面
        /// </summary>
        [Aka("钓鱼读条")]
        public FishingBarMgr fishingBarMgr;

        /// <summary>
        ///     播放動畫
        /// </summary>
        [Aka("UI动画节点")]
        public Transform UIAnimationArea;
    }
}
