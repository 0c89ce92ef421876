/*
 * Defines the product table asset, read from the "product" CSV, and its ProductInfo rows. Each row
 * is one product per workshop and stage, with its upgrade cost, growth rate, fish material cost,
 * weight, level cap, warehouse ratio and stage cost. AfterRead blanks every name to "null", and
 * WorkShopTable.AfterRead later writes name keys onto the same objects.
 */
using System;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using DL;
using DORLABEX.Logging;
using DORLABEX.Math;
using DL.Pool;
using DORLABEX.Util;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "ProductTable", menuName = "DL/Product", order = 0)]
    public class ProductTable : DLSO_CSV_BASE<ProductInfo>
    {
        private void OnEnable()
        {
            if (!Inited && !Inited)
            {
                Inited = true;
                fileName ="product";
            }
        }

        public override void AfterRead()
        {
            base.AfterRead();
            // Names are replaced on all rows after the base read completes.
            infos.ForEach(t =>
            {
                t.name = "null";
            });
        }
    }
    
    [Serializable]
    public class ProductInfo
    {
        public int id;
        public int stage;
        /// <summary>
        /// 工坊id
        /// </summary>
        public int workShopId;
        public string name;
        /// <summary>
        /// 图标
        /// </summary>
        public string icon;
        /// <summary>
        /// upCost and upCostGrow feed WorkShopTable.GetCost as upCost × upCostGrow^(level - 1).
        /// </summary>
        public HugeNum upCost;
        public float upCostGrow;
        public HugeNum costMeat;
        public HugeNum weight;
        public int maxLevel;
        public HugeNum wareMaxRatio;
        public HugeNum stageCost;
        /// <summary>
        /// Loaded through Resources on every access, with no caching.
        /// </summary>
        public Sprite Icon
        {
            get
            {
                var sp = Resources.Load<Sprite>($"WorkshopIcon/Workshop_Icon_{workShopId}_{stage}");
                if (null == sp)
                {
                    // The fallback wraps the stage into 0..15, so workshop 3 at stage 18 tries
                    // Workshop_Icon_3_2. The dialog appears whenever the exact icon is missing,
                    // even when the fallback exists, and the result can still be null.
                    sp = Resources.Load<Sprite>($"WorkshopIcon/Workshop_Icon_{workShopId}_{stage % 16}");
                    TableBase<WorkShopInfo>.DisplayDialog("工坊图标不存在",$"工坊图标Workshop_Icon_{workShopId}_{stage}","ok");
                }
              
                return sp;
            }
        }
        
        /// <summary>
        /// One flag per ProductInfo, toggled by the S button, that shows or hides the exponent and
        /// significand fields.
        /// </summary>
        private bool HungeNumDetail;
        private HugeNum DrawHugeNum(HugeNum value)
        {
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("S", GUILayout.Width(20)))
                {
                    HungeNumDetail = !HungeNumDetail;
                }

                GUILayout.Label($"v:【{value}】", GUILayout.Width(120));
            }
            GUILayout.EndHorizontal();
            if (HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("e:",GUILayout.Width(10));
                    var text = GUILayout.TextField(value.exponent.ToString());
              
                    // Invalid text keeps the old exponent, and the edited copy goes back to the
                    // caller through the return.
                    if (int.TryParse(text, out int exponent)) value.exponent = exponent;
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("s:",GUILayout.Width(10));
                    var text = GUILayout.TextField(value.significand.ToString());
                    if (long.TryParse(text, out long significand)) value.significand = significand;
                }
                GUILayout.EndHorizontal();
            }

            return value;
        }
    }
}
