/*
 * UI settings asset with three parts: main-panel fish icon tween scales, offline-reward rules, and
 * per-building icon offsets. GetOfflineTime parses the stored logout time, subtracts it from now
 * and writes the seconds into offlineTotalTime. OfflineRewardActive and OfflineTimeLabel both call
 * it, so one of them must run before GetOfflineReward, which reads that stored figure.
 * ResetOfflineDateTime records now as the logout time and clears the total.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.Util;
using DORLABEX.Math;
using System;
using System.Linq;

namespace FishIdle { 
    [CreateAssetMenu(fileName = "PanelConf", menuName = "&&FishIdle/界面配置")]
    public class PanelConf : ScriptableObject
    {
        public UIMainConf m_UIMainConfig;
        public UIOfflineConf m_UIOfflineConfig;
        public IconOffsetConf iconOffsetConf;

        // 保存设置
        void Save() {
            var path = Resources.Load<PanelConf>("SOConf/UI/PanelConf");
        }

        [Serializable]
        public class UIMainConf {
            public Vector3 originFishIconScale;   //初始鱼图标缩放
            public Vector3 originFishCountScale;  //初始鱼个数缩放
            public float scalePower;  //鱼个数文本接收鱼数那一瞬间改变的倍数
            public float fishIconTweenDuration;   //鱼个数文本接收鱼数的那一瞬间过渡的时间

            /// <summary>
            /// Restores the defaults: unit scales, a 1.2× punch and a 0.2 s tween.
            /// </summary>
            public void Init()
            {
                originFishIconScale = Vector3.one;
                originFishCountScale = Vector3.one;
                scalePower = 1.2f;
                fishIconTweenDuration = 0.2f;
            }

            /// <summary>
            /// Uses the icon scale, not the count scale; with the defaults it gives (1.2, 1.2,
            /// 1.2).
            /// </summary>
            public Vector3 GetTweenScale() {
                return originFishIconScale * scalePower;
            }
        }

        [Serializable]
        public class UIOfflineConf
        {
            public bool m_Active = true;    //离线收益是否开启
            /// <summary>
            /// This is compared with TotalSeconds, so the unit is seconds: 60 means one minute.
            /// </summary>
            public float m_MinSpan = 60;    //离线时间大于时摩弹奇分钟才算有收益
            /// <summary>
            /// The cap is 7200 seconds, two hours.
            /// </summary>
            public float m_MaxSpan = 2 * 60 * 60; //最多返回离线时间

            /// <summary>
            /// Unity serializes fields, not properties, so this flag is not saved with the asset.
            /// </summary>
            public bool IsOpenView { get; set; }

            public bool OfflineRewardActive()
            {
                // The check has a side effect: through GetOfflineTime it also rewrites
                // offlineTotalTime.
                if (m_Active) return GetOfflineTime().TotalSeconds >= m_MinSpan;
                return false;
            }

            /// <summary>
            /// Recomputes on every read. The hh specifier shows only the hours part of the
            /// TimeSpan, so 25 hours offline displays as 01:00:00.
            /// </summary>
            public string OfflineTimeLabel => GetOfflineTime().ToString(Getformat(TimerType.t_hh_mm_ss));

            public TimeSpan GetOfflineTime()
            {

                var now = TimeUtil.Now();
                // Parses the string that ResetOfflineDateTime wrote with DateTime.ToString;
                // Convert.ToDateTime throws if the text does not parse.
                var old = Convert.ToDateTime(DataManager.Instance.playerData.logoutTime.value);
                var offline = now - old;
                DataManager.Instance.playerData.offlineTotalTime.Set((float)offline.TotalSeconds);
                return offline;
            }

            public HugeNum GetOfflineReward()
            {
                HugeNum earn = 0;

                float span = DataManager.Instance.playerData.offlineTotalTime.value;
                // Worked example: 3 hours offline is 10800 s, which is capped to 7200 s, so the
                // reward is the factory earn speed × 7200.
                span = Mathf.Min(span, m_MaxSpan);
                // Reads only the stored total, so right after ResetOfflineDateTime the reward is
                // zero until GetOfflineTime runs again.
                return DataManager.Instance._sysBox.brivaRioController.FactoryEarnSpeed() * (float)span;
            }

            public void ResetOfflineDateTime()
            {
                ExtentionFun.CLog($"重置离线时间");
                DataManager.Instance.playerData.logoutTime.Set(TimeUtil.Now().ToString());
                DataManager.Instance.playerData.offlineTotalTime.Set(0);
            }

            public enum TimerType
            {
                t_c,
                t_g,
                t_G,
                /// <summary>
                /// 00:00:00 时分秒
                /// </summary>
                t_hh_mm_ss,
                /// <summary>
                /// 00:00 时分
                /// </summary>
                t_hh_mm,
                /// <summary>
                /// 只有多少分钟 00
                /// </summary>
                t_m_min,
                /// <summary>
                /// 只有多少秒
                /// </summary>
                t_s_second,
                /// <summary>
                /// 00:00 分秒
                /// </summary>
                t_mm_ss,
                None,
            }

            /// <summary>
            /// Maps each enum value to a TimeSpan format string in which quoted text is literal.
            /// For example, t_m_min on 5 minutes gives "5 min.", and only the minutes component is
            /// shown. None and unknown values give an empty string.
            /// </summary>
            public string Getformat(TimerType type)
            {
                switch (type)
                {
                    case TimerType.t_c:
                        return @"c";
                    case TimerType.t_g:
                        return @"g";
                    case TimerType.t_G:
                        return @"G";
                    case TimerType.t_hh_mm_ss:
                        return @"hh\:mm\:ss";
                    case TimerType.t_hh_mm:
                        return @"hh\:mm";
                    case TimerType.t_m_min:
                        return @"%m' min.'";
                    case TimerType.t_s_second:
                        return @"%s' second.'";
                    case TimerType.t_mm_ss:
                        return @"mm\:ss";
                    case TimerType.None:
                    default:
                        return "";
                }
            }
        }

        [Serializable]
        public class IconOffsetConf{
            public List<OffsetConf> offsets = new List<OffsetConf>();

            /// <summary>
            /// Returns the first entry for the building type. If none exists, it creates one with a
            /// zero offset and appends it, so later calls find that same entry. When there are
            /// duplicates, the earliest wins.
            /// </summary>
            public OffsetConf GetConf(Building_Type bt) {
                var re = offsets.Where(t => t.buffType == bt).FirstOrDefault();
                if (null == re) { 
                    re = new OffsetConf(bt);
                    offsets.Add(re);
                }
                re.buffType = bt;
                return re;
            }

            [Serializable]
            public class OffsetConf {
                public Building_Type buffType;
                [Range(-500,500)]
                public float x;
                [Range(-500, 500)]
                public float y;
                public OffsetConf() { 

                }

                public OffsetConf(Building_Type buffType) {
                    this.buffType = buffType;
                }

                /// <summary>
                /// Packs the two slider values into a Vector2; the inspector limits each to
                /// -500..500.
                /// </summary>
                public Vector2 value => new Vector2(x, y);
            }
        }
    }
}
