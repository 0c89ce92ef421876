/*
 * Serializable workshop entry holding an id, a locked icon, a HugeNum cost, a time value and
 * product infos. Its private IMGUI helper draws and edits a HugeNum.
 */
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
        /// <summary>
        /// Private and not marked for serialization, so this toggle starts false and is not saved
        /// with the data.
        /// </summary>
        bool HungeNumDetail;
        public ProductInfo[] productInfos;

        /// <summary>
        /// IMGUI drawer for a HugeNum: the S button toggles a raw editor for exponent and
        /// significand. Non-numeric input is ignored and the previous value is kept.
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
            // The exponent and significand fields appear only while the toggle is on.
            if(this.HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("e:", GUILayout.Width(10));
                // Each GUI pass rebuilds the text from the current number and parses it back, so
                // only input that parses carries into the next pass.
                string str = GUILayout.TextField(value.exponent.ToString());
                if (int.TryParse(str, out int exponent))
                    value.exponent = exponent;
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("s:", GUILayout.Width(10));
                string str2 = GUILayout.TextField(value.significand.ToString());
                if (long.TryParse(str2, out long significand))
                    value.significand = significand;
                GUILayout.EndHorizontal();
            }
            // The possibly edited value is what comes back to the caller.
            return value;
        }
    }
}
