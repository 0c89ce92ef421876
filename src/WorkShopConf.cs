/*
 * Serializable cost and time entry for the kitchen whose id is shopId.
 */
using System;
using DL.Config.Extend;
using DORLABEX.Math;
[Serializable]
public class WorkShopConf
{
    public int shopId;//对应厨房id
    public HugeNum cost;
    public int time;//时间
}
