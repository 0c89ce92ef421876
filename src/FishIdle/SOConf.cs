using DORLABEX.Math;

namespace FishIdle
{
    #region 武器
    public class FactoryConf
    {
        public int level;//这里的等级使用的是怪物阵营的等级
        public HugeNum num;//当前可以装的鱼的单数
        public HugeNum cost;//此等级所需升级费用
        public HugeNum robotNum;//自动化机器人数量
        public HugeNum logMax;//此等级仓库携带木材上限

        public FactoryConf() { }
    }

    public class ProductConf
    {
        public int id;
        public int stage;
        public int workShopId;
        public string name;//此类型的道具
        public HugeNum upCost;//升级此道具所需费用
        public HugeNum upCostGrow;//升级此道具费用增长方式
        public HugeNum costWood;//升级此道具的木材费用
        public HugeNum weight;//此等级道具的重量 装在买货船上
        /// <summary>
        /// Besides a cost, -1 marks auto-upgrade as unlocked and -2 means it unlocks by itself once
        /// the condition is met.
        /// </summary>
        public HugeNum stageCost;//升阶费用 从一到二 二到三 属于独立升阶界面   这种状态下的锁定状态和单独升级界面的是一种
                                         //value ==-1 的时候表示自动升级已经解锁 ==-2 表示配置参数化自动解锁（达成条件的时候直接自动解锁）上面那个锁表示不解锁，
        public int maxLevel;//最大等级
        /// <summary>
        /// A ratio that caps how far bought storage can raise this weapon level.
        /// </summary>
        public int wareMaxRatio;//购买仓库空间的时候 此等级的武器可以增幅的上限比率
        public ProductConf() { }
    }
    #endregion
}
