/*
 * Builds and queries workshop data. AfterRead re-reads ProductTable, groups its rows by workshop
 * id and stage, and gives each WorkShopInfo an ordered productInfos array with name keys
 * D_workshop_{id}_{stage}. At runtime each query takes a workshop's stage, level, state, held fish
 * material and stock from playerData. It finds the product row through GetProductInfo with a
 * 1-based stage. From that row, the level and the general settings from DataManager it derives
 * costs, warehouse limits, material use and per-minute output. GetCurProInfos combines these into
 * current-versus-next panel data and checks the saved state against the one the level implies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DL;
using DL.Cache;
using DORLABEX.Math;
using DORLABEX.Logging;
using DORLABEX.UI;
using DORLABEX.Util;
using Util = DORLABEX.Util;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "WorkShopTable", menuName = "DL/WorkShop", order = 0)]
    public class WorkShopTable : DLSO_CSV_BASE<WorkShopInfo>
    {
        /// <summary>
        /// Loaded lazily by the ProductTable property when no reference is set.
        /// </summary>
        [ReadOnly] public ProductTable _productTable;

        private ProductTable ProductTable
        {
            get
            {
                if (null == _productTable )
                {
                    _productTable = Resources.Load<ProductTable>("SOCSVTable/ProductTable");
                }
                return _productTable;
            }
        }

        #region 初始化

        private void OnEnable()
        {
            if (!Inited && !Inited)
            {
                Inited = true;
                fileName ="workshop";
            }
        }
                
        #endregion
        /// <summary>
        /// Looks workshops up by id and assigns their productInfos, so this table's own rows must
        /// already be read.
        /// </summary>
        public override void AfterRead()
        {
            base.AfterRead();
            var _ps = ProductTable; 
            // Re-reading here rebuilds the product rows, names included, on every workshop refresh
            // before they are grouped.
            _ps.Read();
            var productInfos = _ps.infos;
            
            
            /*工坊阶数*/
            //工坊id——状态index——info

            Dictionary<int, Dictionary<int,ProductInfo>> dic=new Dictionary<int, Dictionary<int, ProductInfo>>();
            // For a repeated pair of workshop id and stage, only the first row is kept.
            productInfos.ForEach(d =>
            {
                if (!dic.TryGetValue(d.workShopId, out var dic1))
                {
                    dic[d.workShopId] = dic1 = new Dictionary<int, ProductInfo>();
                }

                if (!dic1.TryGetValue(d.stage, out var p))
                {
                    dic1[d.stage] = p = d;
                }
            });
            // When the counts differ, the dialog is shown. If it returns true, AfterRead stops
            // before any productInfos is assigned.
            if(dic.Count != GetInfoLen() && TableBase<WorkShopInfo>.DisplayDialog("工坊配置表",$"产品工坊数量数 {dic.Count}\n" +
                                                                              $" 工坊数量 {GetInfoLen()}","停止刷新，去检查WorkShopTable","继续刷新"))
            {
                return;
            }
            int infoCount = Mathf.Min(dic.Count, GetInfoLen());
            
            // Stages per workshop come from the icon count: 48 sprites under WorkshopIcon and 3
            // workshops give 16. This integer division needs infoCount above zero.
            int stageCount = Resources.LoadAll<Sprite>("WorkshopIcon").Length/infoCount;
            for (int i = 0; i < infoCount; i++)
            {
                // Workshop ids are expected to run 1..infoCount, and each workshop's stages 1..n
                // without gaps. A missing id or stage throws on the dictionary lookup.
                var index = i + 1;
                var info = GetInfoByID(index);
                var dicValue = dic[index];
                var ps_info = new ProductInfo[Mathf.Min(stageCount,dicValue.Count)];
                for (int j = 0; j < ps_info.Length; j++)
                {
                    var stage =j+1;
                    // ProductInfo is a class, so these are the same objects held in
                    // ProductTable.infos, and the name written below shows there too.
                    var stageInfo =ps_info[j] = dicValue[stage]; 
                    
                    stageInfo.name =$"D_workshop_{index}_{stage}";
                }
                info.productInfos = ps_info;
            }
         
        }
        
        #region 运行
        public ProductInfo GetCurProductInfo(int wsID)
        {
            var stage = playerData.WS_Stage.Get(wsID);
            return GetProductInfo(wsID, stage);
        }
        /// <summary>
        /// 每次工作消耗的鱼材料
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetWorkOnceCostFishMat(int wsid,int state,int lv)
        {
            // The state argument is used as the stage. A costMeat of 5 at level 4 gives 20.
            var info = GetProductInfo(wsid,state);
            return info.costMeat * lv;
        }
        /// <summary>
        /// Stage is 1-based and maps to productInfos[stage - 1]. A stage outside the array logs an
        /// error and returns null.
        /// </summary>
        public ProductInfo GetProductInfo(int wsID, int stage)
        {
            var workShopInfo = GetInfoByID(wsID);
            if (MathUtil.IsInRange(stage, 1, workShopInfo.productInfos.Length))
            {
                return workShopInfo.productInfos[stage - 1];
            }
            else
            {
                TLog.Error(nameof(GetCurProductInfo),$"wsId: {wsID}  stage:{stage}");
            }

            return null;
        }
        /// <summary>
        /// 工坊购买费用 pow会限制到double模式 会损失精度（小数）
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetCost(int wsid)
        {
            // Once both stage and level are at their maximum, there is nothing to buy.
            if (IsFull(wsid))
            {
                return HugeNum.zero;
            }
            var curInfo = GetCurProductInfo(wsid);
            // At the level cap, the price is the stage cost for advancing.
            if(IsMaxLv(wsid))
                    {
                        return curInfo.stageCost;
                    }
            else
            {
                var wsLv = playerData.WS_Level.Get(wsid);
                // Otherwise the cost grows geometrically: upCost 100, upCostGrow 1.1 and level 3
                // give 100 × 1.1² = 121, and level 1 costs exactly upCost.
                HugeNum pow = new HugeNum(curInfo.upCostGrow).Pow(wsLv - 1);
                return curInfo.upCost*pow;
            }
        }
        /// <summary>
        /// 解锁费用
        /// </summary>
        /// <param name="ws_id"></param>
        /// <returns></returns>
    
        public HugeNum GetUnlockCost (int ws_id)
        {
            return GetInfoByLv(ws_id).cost;
        }
        
        
       

        /// <summary>
        /// The left fields describe the current stage and level. The right fields describe what the
        /// next purchase leads to.
        /// </summary>
        public UIWorkShop_V.ProductData GetCurProInfos(int wsid)
        {
            var stage = playerData.WS_Stage.Get(wsid);
            var lv = playerData.WS_Level.Get(wsid);
            var general = Util.MBSingleton<DataManager>.Instance.GetGeneral();
            var wsInfo = GetInfoByID(wsid);
            var productData = new UIWorkShop_V.ProductData();
            #region 左边
            var leftProductInfo = GetCurProductInfo(wsid);
            productData.icon_L = leftProductInfo.Icon;
            productData.barFill_L = 1f * lv / leftProductInfo.maxLevel;
            productData.name_L = leftProductInfo.name;
            productData.Levle_L = lv;
            productData.stage_L = stage;
            productData.fishMatCostOnce_L = leftProductInfo.costMeat * lv;
            // Work cycles per minute from the cycle time in seconds: a time of 5 gives 12.
            float minCd = 60f / wsInfo.time;
            productData.outPutPerMin_L =GetOutPutPerMin(wsid, stage, lv);
                

            productData.wareHouse_L = GetWareHouseMax(wsid, stage, lv);
            #endregion


            #region 右边
            //默认预期 + 1级
            var state = playerData.WS_States.Get(wsid);
            // The saved state is compared at the end with the state that this stage and level
            // imply.
            WSState wsExpectState = state;
            if (IsFull(wsid))
            {
                productData.barFill_L = 1f;
                wsExpectState = WSState.Unlock_Max;
            }else if (IsMaxLv(wsid))
            {
                //进阶状态
                wsExpectState = WSState.Unlock_Advance;
                // Advancing shows level 1 of the next stage on the right.
                lv = 1;
                stage++;
                var rightProductInfo = GetProductInfo(wsid,stage);

                
                productData.barFill_L=  1f;
                productData.barFill_R = 1f * lv / rightProductInfo.maxLevel;
                productData.Levle_R = lv;
                productData.stage_R = stage;
                
                productData.icon_R = rightProductInfo.Icon;
                productData.name_R = rightProductInfo.name;
              
                productData.fishMatCostOnce_R =  rightProductInfo.costMeat * lv; 
                productData.outPutPerMin_R = GetOutPutPerMin(wsid, stage, lv);

                
                productData.wareHouse_R = GetWareHouseMax(wsid, stage, lv);
                //升阶后数据
               
            }
            else
            {
                //升级状态
                wsExpectState = WSState.UnLock_Upgrade;
                //升级 后数据
                lv++;
                // Upgrading stays on the same stage, so only cost, output and warehouse are filled
                // on the right, using level + 1. The output uses the same formula as
                // GetOutPutPerMin.
                productData.fishMatCostOnce_R = leftProductInfo.costMeat * lv;
                productData.outPutPerMin_R =GetOnceWorkProduct(wsid,stage,lv) *minCd* general.productPrice;

                
                productData.wareHouse_R = GetWareHouseMax(wsid, stage, lv);
            }

            // A mismatch only shows a dialog, and the computed data is still returned.
            if (wsExpectState!=state)
            {
                string msg = $"工坊 {wsid}-{playerData.WS_Stage.Get(wsid)}-{playerData.WS_Level.Get(wsid)} 状态错误！\n" +
                    $" 存档状态{state.ToString()} 实际状态{wsExpectState.ToString()}";
                 
                DisplayDialog("工坊状态错误",msg,"ok");
            }
        
            #endregion
            return productData;
        }
        /// <summary>
        /// 一次工作的产品生产效果
        /// </summary>
        /// <param name="wsid"></param>
        /// <param name="stage"></param>
        /// <returns></returns>
        public HugeNum GetOnceWorkProduct(int wsid,int stage,int lv)
        {
            return GetProductInfo(wsid, stage).weight*lv;
        }
        /// <summary>
        /// 创建该工坊最大鱼材料
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetFishMatShort(int wsid)
        {
            // Compares held fish material with the product warehouse maximum. A max of 100 with 30
            // held gives 70, while being at or over the max gives one rather than zero.
            var max = GetCurWareHouseMax(wsid);
            var cur = playerData.WS_FishMat.Get(wsid);
            if (cur >= max)
            {
                return HugeNum.one;
            }
            return max - cur;

        }
        /// <summary>
        /// 仓库产品容纳最大值
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetCurWareHouseMax(int wsid)
        {
            var stage = playerData.WS_Stage.Get(wsid);
            var lv = playerData.WS_Level.Get(wsid);
            return GetWareHouseMax(wsid,stage,lv);
        }
        /// <summary>
        /// 產品容納剩余
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetWareHouseShot(int wsid)
        {
            var product = playerData.WS_Product.Get(wsid);
            // Remaining product space, clamped at zero when stock exceeds the maximum.
            return  MathUtil.Max(GetCurWareHouseMax(wsid) - product,HugeNum.zero);
        }
        /// <summary>
        /// 一次工作的真实鱼材料消耗
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetOnceRealCost(int wsid)
        {
            var stage = playerData.WS_Stage.Get(wsid);
            var lv= playerData.WS_Level.Get(wsid);
            
            var warehouse=GetWareHouseShot(wsid);//剩余容量
            var self_FishMat =  playerData.WS_FishMat.Get(wsid) ;//持有鱼材料 
            var costFishMat=GetWorkOnceCostFishMat(wsid,stage,lv); //一次工作鱼材料消耗
            // The real cost per work is limited by free space, material held and the level's cost:
            // 50, 30 and 40 give 30.
            return MathUtil.Min(warehouse,self_FishMat,costFishMat);   
        }
        
        /// <summary>
        /// 一次工作的真实鱼材料消耗
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public String GetOnceRealCostStr(int wsid)
        {
            var stage = playerData.WS_Stage.Get(wsid);
            var lv= playerData.WS_Level.Get(wsid);
            
            var warehouse=GetWareHouseShot(wsid);//剩余容量
           
            var self_FishMat =  playerData.WS_FishMat.Get(wsid) ;//持有鱼材料 
            var costFishMat=GetWorkOnceCostFishMat(wsid,stage,lv); //一次工作鱼材料消耗
            var r= MathUtil.Min(warehouse,self_FishMat,costFishMat);
            // Returns a text of the three inputs rather than their minimum.
            return "wareShot"+warehouse.ToString()+" wsfishmat"+self_FishMat+" cost "+ costFishMat;    
        }

        /// <summary>
        /// 仓库对应产品容纳最大值
        /// </summary>
        /// <param name="wsid"></param>
        /// <param name="stage"></param>
        /// <param name="lv"></param>
        /// <returns></returns>
        public HugeNum GetWareHouseMax(int wsid,int stage,int lv)
        {
            var info = GetProductInfo(wsid, stage);
            // A weight of 2, a wareMaxRatio of 10 and level 3 give a maximum of 60.
            return  info.weight*info.wareMaxRatio*lv;
        }
        /// <summary>
        /// 是否左右都达到最大值
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public bool IsFull(int wsid)
        {
            return IsMaxStage(wsid) && IsMaxLv(wsid);
        }
        /// <summary>
        /// 是否左边已经升级最大，未升阶
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public bool IsMaxLv(int wsid)
        {
            var curLv = playerData.WS_Level.Get(wsid);
            var info = GetCurProductInfo(wsid);
            // Checked against the current stage's own maxLevel, so each stage has its own cap.
            return curLv >= info.maxLevel;
        }
        /// <summary>
        /// 是否达到最大工坊阶数
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public bool IsMaxStage(int wsid)
        {
            var curStage = playerData.WS_Stage.Get(wsid);
            var info = GetInfoByID(wsid);
            // The stage count is the productInfos length set by AfterRead.
            return curStage >= info.productInfos.Length;
        }
        /// <summary>
        /// 仓库已满 制作中的材料数量
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public bool IsProductFull(int wsid)
        {
            var wareHouseShot = GetWareHouseShot(wsid);
            
            wareHouseShot=MathUtil.Max(wareHouseShot,HugeNum.zero);
            // True when no product space remains.
            return wareHouseShot.IsZero();
        }
        /// <summary>
        /// 获取工坊工作cd 秒
        /// </summary>
        /// <param name="_wsid"></param>
        /// <returns></returns>
        public float GetCD(int _wsid)
        {
            // Seconds per work cycle, the same value GetOutPutPerMin divides 60 by.
            return GetInfoByID(_wsid).time;
        }
        /// <summary>
        /// 获取工坊可容纳鱼材料最大值
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>

        public HugeNum GetFishMatMax(int wsid)
        {
            var curLv = playerData.WS_Level.Get(wsid);
            var general = Util.MBSingleton<DataManager>.Instance.GetGeneral();
            // The material cap scales with level: costMeat × workShopLogCap × level.
            return GetCurProductInfo(wsid).costMeat* general.workShopLogCap*curLv;
        }

        /// <summary>
        /// 工坊状态机
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public  bool CheckUnlock(int wsid)
        {
             // The three Unlock states count as unlocked, while None, NoPlan, Plan and Lock do
             // not. Any other value throws ArgumentOutOfRangeException, wherever default sits
             // among the cases.
             switch (playerData.WS_States.Get(wsid))
            {
                case WSState.UnLock_Upgrade:
                    return true;
                case WSState.Unlock_Advance:
                    return true;
                case WSState.Unlock_Max:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
                case WSState.None:
                    return false;
                case WSState.NoPlan:
                    return false;
                case WSState.Plan:
                    return false;
                case WSState.Lock:
                    return false;
            }
        }

        /// <summary>
        /// 当前每分钟产出金币
        /// </summary>
        /// <param name="wsid"></param>
        /// <returns></returns>
        public HugeNum GetCurOutPutPerMin(int wsid)
        {
            var lv = playerData.WS_Level.Get(wsid);
            var stage =  playerData.WS_Stage.Get(wsid);
            return GetOutPutPerMin(wsid, stage, lv);
        }
        /// <summary>
        /// 工坊等级对应生产产出
        /// </summary>
        /// <param name="wsid"></param>
        /// <param name="stage"></param>
        /// <param name="lv"></param>
        /// <returns></returns>
        public HugeNum GetOutPutPerMin(int wsid, int stage, int lv)
        {
            var general = Util.MBSingleton<DataManager>.Instance.GetGeneral();
            var info = GetInfoByID(wsid);
            float minCd = 60f / info.time;
            // Product per work, times works per minute, times the product price. A weight of 2 at
            // level 3 gives 6 per work, and a time of 10 gives 6 works a minute, so the result is
            // 36 × productPrice.
            return GetOnceWorkProduct(wsid,stage,lv) *minCd* general.productPrice;
        }

        public bool GetWSUnlock(int wsid)
        {
            // Uses the same state mapping as CheckUnlock.
            switch (playerData.WS_States.Get(wsid))
            {
                case WSState.UnLock_Upgrade:
                    return true;
                case WSState.Unlock_Advance:
                    return true;
                case WSState.Unlock_Max:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
                case WSState.None:
                    return false;
                case WSState.NoPlan:
                    return false;
                case WSState.Plan:
                    return false;
                case WSState.Lock:
                    return false;
            }
        }
        #endregion
    }
}
