using UnityEngine;
using UnityEngine.UI;
using DC;
using System;
using DORLABEX.Math;

namespace FishIdle { 
    [System.Serializable]
    public class WorkShopInfo
    {
        public int shopId;
        public Sprite lockIcon;
        public HugeNum cost;
        public float time;
        bool HungeNumDetail;
        public ProductInfo[] productInfos;

        /// <summary>
        /// IMGUI drawer for a HugeNum: the S button toggles a raw editor for exponent and
        /// significand. Parse throws on non-numeric input, so a bad keystroke aborts the draw.
        /// </summary>
        HugeNum DrawHugeNum(HugeNum value)
        {
            GUILayout.BeginHorizontal();
            if(GUILayout.Button("S", GUILayout.Width(20)))
            {
                HungeNumDetail = !HungeNumDetail;
            }
            GUILayout.Label(string.Format("v:【{0}】", value), GUILayout.Width(120));
            GUILayout.EndHorizontal();
            if(this.HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("e:", GUILayout.Width(10));
                string str = GUILayout.TextField(value.exponent.ToString());
                value.exponent = int.Parse(str);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("s:", GUILayout.Width(10));
                string str2 = GUILayout.TextField(value.significand.ToString());
                value.significand = long.Parse(str2);
                GUILayout.EndHorizontal();
            }
            // HugeNum edits are returned rather than written back, so the caller must assign the
            // result.
            return value;
        }
    }
}
