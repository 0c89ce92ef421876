using UnityEngine;

namespace FishIdle {
    /// <summary>
    /// 船武器组：最左端的锚点
    /// </summary>
    public class FishingRodCtr : SysBase {
 
    }
}
