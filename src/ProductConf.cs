/*
 * Plain data record for one product: kitchen id, HugeNum costs and growth, and limits. stageCost
 * defaults to 999, and maxLevel and wareMaxRatio to 10.
 */
using DORLABEX.Math;
using DORLABEX.Util;

public class ProductConf
{
    public int id;
    public int stage;
    public int workShopId;//厨房id
    public string name;
    public HugeNum upCost;//升级消耗
    public HugeNum upCostGrow;
    public HugeNum costWood;
    public HugeNum weight;
    public HugeNum stageCost = 999;
    public int maxLevel = 10;
    public int wareMaxRatio = 10;//仓库比例 10-1~10-1
}
