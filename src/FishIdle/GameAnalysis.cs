using DL;
using DORLABEX.Advertisement;
using DL.Config;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DL.MelravanAdapter;
using DL.SimpleJSON;
using DL.View;
using DORLABEX.View;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public static class GameAnalysis
    {
        private static string AdsID;
        private const string workshop = "workshop";
        private const string factory = "factory";
        private const string boatweapon = "boatweapon";


        static GameAnalysis()
        {
            ExtentionFun.CLog("MelravanGameAnalytics");
#if DLIF_OHY
#if UNITY_IOS && !UNITY_EDITOR
            AdsID = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.ios")?.Substring(1);
#else
             AdsID = LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android")?.Substring(1);
#endif
            SimpleRewardVideoButton.onRewardVideoExposed.Add(OnAdButtonShow, priority: 1000);
            SimpleRewardVideoButton.onRewardVideoButtonClick.Add(OnAdButtonClick, priority: 1000);
            AdService.current.onRewardVideoStartLoad.Add(OnAdStartLoad, priority: 1000);
            AdService.current.onRewardVideoLoadSucess.Add(OnAdLoadSuccess, priority: 1000);
            AdService.current.onRewardVideoLoadFailed.Add(OnAdLoadFailed, priority: 1000);
            AdService.current.onRewardVideoShow.Add(OnAdShow, priority: 1000);
            AdService.current.onRewardVideoClosed.Add(OnAdShowEnd, priority: 1000);
            ViewScriptBase.onViewOpened.Add(OnViewOpened, priority: 1000);
            ViewScriptBase.onViewClosed.Add(OnViewClosed, priority: 1000);
            GlobalEvent.OnToken1_Gold_Changed.Add(OnTokenValueChanged, priority: 1000);
            GlobalEvent.OnToken2_Gem_Changed.Add(OnToken2_Gem_Changed, priority: 1000);
#endif
        }

        #region 基础埋点接口
        public static JSONObject GetJsonObject()
        {
            string app_id_28122 = "APP_ID_PLACEHOLDER";
            string channel_28122 = "App Store";

            app_id_28122 = "APP_ID_PLACEHOLDER";
            channel_28122 = LayeredConfig.Instance.Get("dl.ohy.channel");

            JSONObject jsonObject = new JSONObject();

            jsonObject.Add("app_id", app_id_28122);
            jsonObject.Add("os", Application.platform.ToString());
            jsonObject.Add("channel", channel_28122);
            jsonObject.Add("device_id", MelravanSdkAdapter.deviceID);
            return jsonObject;
        }

        private static string GetNetworkState()
        {
            string state = "###";
            switch (Application.internetReachability) //获取网络状态
            {
                case NetworkReachability.NotReachable:
                    state = "无网络";
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    state = "移动网络";
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    state = "Wifi网络";
                    break;
            }
            return state;
        }

        /// <summary>
        /// 游戏初始化。
        /// </summary>
        public enum GameInitEvent { st_EngineInited = 1, st_LauncherInited = 2 }

        public static void melravan_game_init(GameInitEvent initid, string initname, int initresult) => melravan_game_init((int)initid, initname, initresult);

        public static void melravan_game_init(int initid, string initname, int initresult = 0)
        {
            JSONObject jsonObject = GetJsonObject();

            jsonObject.Add("initid", initid);
            jsonObject.Add("initname", initname);
            jsonObject.Add("initresult", initresult);
            jsonObject.Add("network", GetNetworkState());

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_init", jsonObject);
        }
        /// <summary>
        /// 账号登陆
        /// </summary>
        public static void melravan_game_login()
        {
            //累计登录人数。
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("logintype", "brivario");

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_login", jsonObject);
        }
        /// <summary>
        /// 游戏退出。
        /// </summary>
        public static void melravan_game_logout(int onlinetime)
        {
            //游戏退出。
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("onlinetime", onlinetime);// 累积在线时长，单位是秒。
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_logout", jsonObject);
        }

        #region 广告埋点
        private static void OnAdButtonShow(SimpleRewardVideoButton btn) => melravan_game_button_show("激励视频", btn.videoName, "Buff", AdsID);

        private static void OnAdButtonClick(SimpleRewardVideoButton btn) => melravan_game_button_click("激励视频", btn.videoName, "Buff", AdsID);

        private static void OnAdStartLoad(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad)
        {
            ExtentionFun.CLog("广告监听  o_game_request");
            melravan_game_request("激励视频", AdsID);
        }
        private static void OnAdLoadSuccess(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad)
        {
            ExtentionFun.CLog("广告监听  o_game_send_Success");
            melravan_game_send("激励视频", AdsID, "2000", "成功");
        }
        private static void OnAdLoadFailed(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad, AdPlayerError error)
        {
            ExtentionFun.CLog("广告监听  o_game_send_Failed");
            melravan_game_send("激励视频", AdsID, "2000", "失败");
        }
        private static void OnAdShow(ArgShowAd argShow, ArgLoadAd argLoad)
        {
            ExtentionFun.CLog("广告监听  o_game_show");
            melravan_game_show("激励视频", argShow.name, "Buff", AdsID, "0", argShow.name);
        }
        private static void OnAdShowEnd(bool isComplete, ArgShowAd argShow, ArgLoadAd argLoad)
        {
            ExtentionFun.CLog("广告监听  o_game_show_end");
            melravan_game_show_end("激励视频", argShow.name, "Buff", AdsID, isComplete ? "成功" : "失败");
        }

        /// <summary>
        /// 请求广告（existsAd == true && !adIsCache）。
        /// </summary>
        public static void melravan_game_request(string ad_type, string rit_id)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("rit_id", rit_id);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_request", jsonObject);
        }

        /// <summary>
        /// 请求广告返回（existsAd == true && !adIsCache）。
        /// </summary>
        public static void melravan_game_send(string ad_type, string rit_id, string ad_code, string result)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("rit_id", rit_id);
            jsonObject.Add("ad_code", ad_code);
            jsonObject.Add("result", result);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_send", jsonObject);
        }

        /// <summary>
        /// 视频入口曝光。
        /// </summary>
        public static void melravan_game_button_show(string ad_type, string ad_position, string ad_position_type, string rit_id)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("ad_position", ad_position);
            jsonObject.Add("ad_position_type", ad_position_type);
            jsonObject.Add("rit_id", rit_id);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_button_show", jsonObject);
        }

        /// <summary>
        /// 视频入口点击。
        /// </summary>
        public static void melravan_game_button_click(string ad_type, string ad_position, string ad_position_type, string rit_id)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("ad_position", ad_position);
            jsonObject.Add("ad_position_type", ad_position_type);
            jsonObject.Add("rit_id", rit_id);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_button_click", jsonObject);
        }

        /// <summary>
        /// 广告开始播放。
        /// </summary>
        public static void melravan_game_show(string ad_type, string ad_position, string ad_position_type, string rit_id, string rit_scene, string rit_scene_describe)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("ad_position", ad_position);
            jsonObject.Add("ad_position_type", ad_position_type);
            jsonObject.Add("rit_id", rit_id);
            jsonObject.Add("rit_scene", rit_scene);
            jsonObject.Add("rit_scene_describe", rit_scene_describe);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_show", jsonObject);
        }

        /// <summary>
        /// 广告播放结束。
        /// </summary>
        public static void melravan_game_show_end(string ad_type, string ad_position, string ad_position_type, string rit_id, string result)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("ad_type", ad_type);//激励视频
            jsonObject.Add("ad_position", ad_position);
            jsonObject.Add("ad_position_type", ad_position_type);
            jsonObject.Add("rit_id", rit_id);
            jsonObject.Add("result", result);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_show_end", jsonObject);
        }
        #endregion

        /// <summary>
        /// ui界面打开关闭
        /// </summary>
        /// <param name="uitype">View、Module（子模块）分类</param>
        /// <param name="uiname">界面名称</param>
        /// <param name="openorclose">1打开界面，0关闭界面</param>
        public static void melravan_game_dl_uiopenorclose(string uitype, string uiname, int openorclose)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("uitype", uitype);
            jsonObject.Add("uiname", uiname);
            jsonObject.Add("openorclose", openorclose);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_dl_uiopenorclose", jsonObject);
        }


        /// <summary>
        ///功能解锁
        /// </summary>
        /// <param name="unlocktype">解锁目标的类型</param>
        /// <param name="unlockid">解锁目标在对应系统中的ID</param>
        /// <param name="unlockname">解锁目标的名称</param>
        private static void melravan_game_unlock(string unlocktype, string unlockid, string unlockname)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("unlocktype", unlocktype);
            jsonObject.Add("unlockid", unlockid);
            jsonObject.Add("unlockname", unlockname);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_unlock", jsonObject);
        }


        /// <summary>
        /// 角色等级升级(角色等级提升时打点一次)。
        /// </summary>
        /// <param name="aflevel">增加后等级</param>
        /// <param name="beflevel">增加前等级</param>
        /// <param name="costtime">从上一个等级升到这个等级消耗的分钟数，-1代表不计时</param>
        /// <param name="leveldesc">等级名称</param>
        public static void melravan_game_levelup(int aflevel, int beflevel, int costtime, string leveldesc)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("aflevel", aflevel);
            jsonObject.Add("beflevel", beflevel);
            jsonObject.Add("costtime", costtime);//从上一个等级升到这个等级消耗的分钟数
            jsonObject.Add("leveldesc", leveldesc);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_levelup", jsonObject);
        }

        /// <summary>
        /// 其他系统升级
        /// </summary>
        /// <param name="othertype">类型</param>
        /// <param name="otherid">类型ID</param>
        /// <param name="othername">类型名称</param>
        /// <param name="uptype">升级类型</param>
        /// <param name="bef">升级前阶数</param>
        /// <param name="af">升级后阶数</param>
        /// <param name="befvalue">升级前该系统的属性值</param>
        /// <param name="afvalue">升级后该系统的属性值</param>
        /// <param name="reason">原因</param>
        /// <param name="subreason">子原因</param>
        private static void melravan_game_otherlevelup(string othertype, int otherid, string othername, string uptype, int bef, int af, int befvalue, int afvalue, string reason = "", string subreason = "")
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("othertype", othertype);
            jsonObject.Add("otherid", otherid);
            jsonObject.Add("othername", othername);
            jsonObject.Add("uptype", uptype);
            jsonObject.Add("bef", bef);
            jsonObject.Add("af", af);
            jsonObject.Add("befvalue", befvalue);
            jsonObject.Add("afvalue", afvalue);
            if (!string.IsNullOrEmpty(reason)) jsonObject.Add("reason", reason);
            if (!string.IsNullOrEmpty(subreason)) jsonObject.Add("subreason", subreason);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_otherlevelup", jsonObject);
        }


        /// <summary>
        /// 物品产销数据收集
        /// </summary>
        private static void melravan_game_itemflow(int itemtype, int itemid, string itemname, int addorreduce, int ichange, int itemleft, string reason, string subreason, int moneytype, int mchange, int isbind)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("  itemtype", itemtype);//物品类型
            jsonObject.Add("  itemid", itemid);//物品id
            jsonObject.Add("  itemname", itemname);//物品名称
            jsonObject.Add("  addorreduce", addorreduce);//增或减 1 增 0减
            jsonObject.Add("  ichange", ichange);//物品数量变化
            jsonObject.Add("  itemleft", itemleft);//物品剩余数量
            jsonObject.Add("  reason", reason);//产生原因
            jsonObject.Add("  subreason", subreason);//详细原因
            jsonObject.Add("  moneytype", moneytype);//该物品是否使用货币购得，若不是货币0，若是货币待具体定义
            jsonObject.Add("  mchange", mchange);//货币数值变化
            jsonObject.Add("  isbind", isbind);//是否绑定

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_itemflow", jsonObject);
        }

        /// <summary>
        /// 引导完成上报，独立上报引导
        /// </summary>
        /// <param name="guideid">引导id，若引导没有id可以填写0</param>
        /// <param name="guidedesc">引导信息</param>
        private static void melravan_game_guide(int guideid, string guidedesc)
        {
            JSONObject jsonObject = GetJsonObject();
            jsonObject.Add("guideid", guideid);
            jsonObject.Add("guidedesc", guidedesc);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_guide", jsonObject);
        }

        /// <summary>
        /// 代币流水埋点
        /// </summary>
        /// <param name="moneytype">钱币的id</param>
        /// <param name="moneyname">钱币名称</param>
        /// <param name="addorreduce">增加或减少 1=加 0=减</param>
        /// <param name="mchange">钱币变化数值</param>
        /// <param name="moneyleft">操作之后剩余的钱，没有填0</param>
        /// <param name="reason">钱币消耗或者增加的原因</param>
        public static void melravan_game_moneyflow(int moneytype, string moneyname, int addorreduce, int mchange, string moneyleft, string reason)
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject.Add("moneytype", moneytype);
            jsonObject.Add("moneyname", moneyname);
            jsonObject.Add("addorreduce", addorreduce);
            jsonObject.Add("mchange", mchange);
            jsonObject.Add("moneyleft", moneyleft);
            jsonObject.Add("reason", reason);

            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_moneyflow", jsonObject);
        }

        /// <summary>
        /// UI按钮点击统计。
        /// </summary>
        public static void melravan_game_buttonclick(string buttontype, string buttonid, string buttonname, int buttonresult)
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject.Add("buttontype", buttontype);
            if (!string.IsNullOrEmpty(buttonid))
            {
                jsonObject.Add("buttonid", buttonid);
            }
            jsonObject.Add("buttonname", buttonname);
            jsonObject.Add("buttonresult", buttonresult);
            DL.MelravanAdapter.MelravanAnalysis.Event("melravan_game_buttonclick", jsonObject);

            //buttonresult -- 0.曝光 1.点击
        }
        #endregion

        #region 游戏埋点定制

        #region 工坊
        public static void WorkShopUnlock(int wsid)
        {
            melravan_game_unlock(workshop, wsid.ToString(), $"工坊{wsid}解锁");
        }

        public static void WorkShopUpgrade(int wsid, int bef, int af, int befvalue, int afvalue)
        {
            var lv = DataManager.Instance.playerData.WS_Stage.Get(wsid);
            melravan_game_otherlevelup(workshop, wsid, $"工坊{wsid}", "level", bef, af, befvalue, afvalue);
        }
        public static void WorkShopAdvance(int wsid, int bef, int af, int befvalue, int afvalue)
        {
            melravan_game_otherlevelup(workshop, wsid, $"工坊{wsid}", "quality", bef, af, befvalue, afvalue);
        }
        #endregion

        public static void FactoryUpgrade(int lv) //加工厂
        {
            melravan_game_otherlevelup(factory, 1, "加工厂", "level", 1, 1, lv - 1, lv);
        }
        #region 运输船
        public static void Freighter_UpGrade(int bef, int af, int befvalue, int afvalue)
        {
            melravan_game_otherlevelup("freighter", 1, "运输船", "level", bef, af, befvalue, afvalue);
        }
        public static void FreighterAdvance(int stage, int befValue, int afvalue)
        {
            melravan_game_otherlevelup("freighter", 1, "运输船", "quality", stage - 1, stage, befValue, afvalue);
        }

        #endregion

        #region 武器船

        public static void BoatWeaponUpgrade(int bef, int lv)
        {
            var afvalue = bef;
            melravan_game_otherlevelup(boatweapon, 1, "武器船", "level", bef, afvalue, lv - 1, lv);
        }

        public static void BoatWeaponAdvance(int stage, int befValue, int afvalue)
        {
            melravan_game_otherlevelup(boatweapon, 1, "武器船", "quality", stage - 1, stage, befValue, afvalue);
        }

        #endregion

        #region 购买装备(皮肤)
        public static void SkinBuy(int id, int cost)
        {
            melravan_game_itemflow(1, id, $"皮肤{id}", 1, 1, 0, "购买皮肤", "", 2, -cost, 1);
        }

        public static void SkinEquip(int id)
        {
            melravan_game_itemflow(1, id, $"皮肤{id}", 1, 0, 0, "装备皮肤", "", 0, 0, 1);
        }

        #endregion
        /// <summary>
        /// 5、渔场升级
        /// </summary>
        /// <param name="lv"></param>
        public static void FishPondUpgrade(int lv) //渔场
        {
           melravan_game_levelup(lv, lv - 1, -1, "渔场升级");
        }

        private static void OnViewClosed(ViewScriptBase arg) => melravan_game_dl_uiopenorclose(arg.GetType().Name, arg.name, 0);

        private static void OnViewOpened(ViewScriptBase arg) => melravan_game_dl_uiopenorclose(arg.GetType().Name, arg.name, 1);


        /// <summary>
        /// 引导结束统计
        /// </summary>
        public static void GuideComplete(int step, string dec)
        {
            melravan_game_guide(step, dec);
        }
        #endregion
       

        private static void OnToken2_Gem_Changed(HugeNum bef, HugeNum af)
        {
        }

        private static void OnTokenValueChanged(HugeNum bef, HugeNum af)
        {
        }
    }

    public class UIClickAnalysis : MonoBehaviour
    {
        [Tooltip("是否打 曝光的 点位   buttonresult0.曝光 1.点击，无曝光情况可只打点击")]
        public bool analystisShow = true;
        [Tooltip("主界面button、互动页button、底部button等，可自定义打中文")]
        public string buttontype;
        [Tooltip("如果对button有进行区分并有分配id可打，如果没有则不打")]
        public string buttonid;
        [Tooltip("商城、关卡、公会等，button的中文名称必打，可自定义中文")]
        public string buttonname;

        private Button btn;
        private DG.Tweening.Tween delayCall;
        private void Awake()
        {
            this.btn = this.GetComponent<Button>();
            this.btn.onClick.AddListener(this.OnBtnClick);
        }

        private void OnEnable()
        {
            if (analystisShow)
            {
                delayCall = DG.Tweening.DOVirtual.DelayedCall(1, () =>
                {
                    if (null != this.gameObject && this.gameObject.activeSelf)
                    {
                        GameAnalysis.melravan_game_buttonclick(buttontype, buttonid, buttonname, 0);
                        delayCall = null;
                    }
                });
            }

        }

        private void OnBtnClick()
        {
            GameAnalysis.melravan_game_buttonclick(buttontype, buttonid, buttonname, 1);
        }

        private void OnDestroy()
        {
            delayCall?.Kill(false);
            if (null != this.btn)
                this.btn.onClick.RemoveListener(this.OnBtnClick);
        }
    }

}
