/*
 * Sends analytics events through MelravanAnalysis.Event. Each public melravan_* method starts from
 * GetJsonObject, which holds the common fields. It then adds the event's own fields under fixed
 * keys and sends them under an event name equal to the method name. The static constructor hooks
 * reward-video button and AdService callbacks, so ad requests, load results, shows and closes are
 * reported without callers doing anything. Those hooks exist only once the class has been touched,
 * because a static constructor runs on first use.
 */
using DORLABEX.Advertisement;
using DL.MelravanAdapter;
using DL.SimpleJSON;
using UnityEngine;


/// <summary>
/// Every event shares the common fields from GetJsonObject, then adds its own fields and goes to
/// MelravanAnalysis.Event.
/// </summary>
public static class MelravanGameAnalytics
{
    // 注册一下广告，现在都是直接用广告的信息
    // 方便起见，上报ID用的这个激励视频所在的Video id
    static string AdsID;
    /// <summary>
    /// This runs once, before the first access to any member. Until some code touches this class,
    /// no ad callbacks are registered and no ad events go out. It subscribes to whatever
    /// AdService.current is at that moment.
    /// </summary>
    static MelravanGameAnalytics()
    {

        // 先获取一下广告的广告ID用作后续的上报
        ExtentionFun.CLog("MelravanGameAnalytics");
        AdsID = DL.Config.LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.ios")?.Substring(1);
        // Substring(1) drops the config value's first character. If the key is absent, ?. yields
        // null, and every ad event then carries a null rit_id.
        AdsID = DL.Config.LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android")?.Substring(1);

        // 按钮点击与BUFF确认 
        SimpleRewardVideoButton.onRewardVideoExposed.Add(OnAdButtonShow);
        SimpleRewardVideoButton.onRewardVideoButtonClick.Add(OnAdButtonClick);

        // 广告请求
        // 广告准备就绪
        AdService.current.onRewardVideoStartLoad.Add(OnAdStartLoad);
        AdService.current.onRewardVideoLoadSucess.Add(OnAdLoadSuccess);
        AdService.current.onRewardVideoLoadFailed.Add(OnAdLoadFailed);
        // 广告是否展示
        AdService.current.onRewardVideoShow.Add(OnAdShow);
        AdService.current.onRewardVideoClosed.Add(OnAdShowEnd);
    }

    //NetworkReachability.NotReachable, // 表示设备未连接到网络。
    //NetworkReachability.ReachableViaCarrierDataNetwork, // 表示设备通过运营商提供的数据网络连接到网络，比如手机移动数据网络。
    //NetworkReachability.ReachableViaLocalAreaNetwork, // 表示设备通过局域网连接到网络，比如无线局域网（Wi-Fi）或者有线局域网（Ethernet）
    static string GetNetworkState()
    {
        // Maps Unity's internet reachability to a label; the ### default is returned only for a
        // value outside the three cases below.
        string net = "###";
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                net = "无网络";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                net = "移动网络";
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                net = "Wifi网络";
                break;
        }
        return net;
    }

    //游戏初始化
    public static void melravan_game_init(int initid, string initname, int initresult)
    {
        // Only the init event adds the current network state to the common fields.
        JSONObject json = GetJsonObject();
        json.Add("initid", initid);
        json.Add("initname", initname);
        json.Add("initresult", initresult);
        json.Add("network", GetNetworkState());
        MelravanAnalysis.Event("melravan_game_init", json);
    }

    public static void melravan_game_logout(int onlinetime)
    {
        JSONObject json = GetJsonObject();
        json.Add("onlinetime", onlinetime);
        MelravanAnalysis.Event("melravan_game_logout", json);
    }

    public static void melravan_game_guide(string guideid, string guidedesc)
    {
        JSONObject json = GetJsonObject();
        json.Add("guideid", guideid);
        json.Add("guidedesc", guidedesc);
        MelravanAnalysis.Event("melravan_game_guide", json);
    }

    //海鲜馆升级事件
    public static void melravan_game_levelup(int aflevel, int beflevel, int costtime = -1, string leveldesc = "海鲜馆升级")//costtime:升级耗时。没有改源码添加，相当于固定传-1
    {
        // costtime defaults to -1 and leveldesc to a fixed label, and both are sent exactly as
        // passed.
        JSONObject json = GetJsonObject();
        json.Add("aflevel", aflevel);
        json.Add("beflevel", beflevel);
        json.Add("costtime", costtime);
        json.Add("leveldesc", leveldesc);
        MelravanAnalysis.Event("melravan_game_levelup", json);
    }

    //角色升级事件
    public static void melravan_game_develop_levelup(int afnpclevel, int benpclevel, int npcid, int npctypeid, string npcdesc = "厨师")
    {

        // An npctypeid of 2 overrides any npcdesc passed in. 升级 is always appended, so type 2
        // sends 备料员升级 and the default sends 厨师升级.
        if (npctypeid == 2) { npcdesc = "备料员"; }

        JSONObject json = GetJsonObject();
        json.Add("afnpclevel", afnpclevel);
        json.Add("benpclevel", benpclevel);
        json.Add("npcid", npcid);
        json.Add("npctypeid", npctypeid);
        json.Add("npcdesc", npcdesc + "升级");
        MelravanAnalysis.Event("melravan_game_develop_levelup", json);
    }

    //渔获结算展示事件
    public static void melravan_game_scenemap(int stageid, int costtime, int result, int starnum, int star)//Stageid 是关卡字符串，如CookStage_LV50，已经移除直接传int
    {
        JSONObject json = GetJsonObject();
        json.Add("stageid", stageid);
        json.Add("costtime", costtime);
        json.Add("result", result);
        json.Add("starnum", starnum);
        json.Add("star", star);
        // stagedesc is built from stageid; for example, stage 7 gives 赶海_第7个菜谱.
        json.Add("stagedesc", $"赶海_第{stageid}个菜谱");
        MelravanAnalysis.Event("melravan_game_scenemap", json);
    }

    //替换事件
    public static void melravan_game_replace(int kitchenid, int afreplacefoodid, int bereplacefoodid, int palyerlevel, int cooklevel, int fishermanlevel, int becooktime, int befishermantime, int befoodstar)
    {
        JSONObject json = GetJsonObject();
        json.Add("kitchenid", kitchenid);
        json.Add("afreplacefoodid", afreplacefoodid);
        json.Add("bereplacefoodid", bereplacefoodid);
        json.Add("cooklevel", cooklevel);
        json.Add("fishermanlevel", fishermanlevel);
        json.Add("becooktime", becooktime);
        json.Add("befishermantime", befishermantime);
        json.Add("befoodstar", befoodstar);
        MelravanAnalysis.Event("melravan_game_replace", json);
    }



    //获得Json模版
    //友情提示，所有事件的模板都有这几个参数，记得写进去哦
    public static JSONObject GetJsonObject()
    {
        string appId = "<ios-app-id>";
        string channel = "App Store";

        appId = "<app-id>";
        channel = DL.Config.LayeredConfig.Instance.Get("dl.ohy.channel");
        // Each call builds a new object, so fields added by one event never leak into another.
        // channel is read from LayeredConfig on every call.
        JSONObject jsonObject = new JSONObject();
        jsonObject.Add("app_id", appId);
        // os is the name of Unity's RuntimePlatform value, such as Android or IPhonePlayer.
        jsonObject.Add("os", Application.platform.ToString());
        jsonObject.Add("channel", channel);
        jsonObject.Add("device_id", MelravanSdkAdapter.deviceID);

        return jsonObject;
    }

    /// <summary>
    /// Both button handlers send the same fixed ad_type and position type; only the button's
    /// videoName varies.
    /// </summary>
    static void OnAdButtonShow(SimpleRewardVideoButton btn)
    {
        melravan_game_button_show("激励视频", btn.videoName, "Buff", AdsID);
    }
    static void OnAdButtonClick(SimpleRewardVideoButton btn)
    {
        melravan_game_button_click("激励视频", btn.videoName, "Buff", AdsID);
    }
    /// <summary>
    /// The adapter and load arguments are not used; the request carries only the fixed ad_type and
    /// AdsID.
    /// </summary>
    static void OnAdStartLoad(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad)
    {
        ExtentionFun.CLog("广告监听  o_game_request");
        melravan_game_request("激励视频", AdsID);
    }
    static void OnAdLoadSuccess(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad)
    {
        ExtentionFun.CLog("广告监听  o_game_send_Success");
        melravan_game_send("激励视频", AdsID, "2000", "成功");
    }
    static void OnAdLoadFailed(IAdPlayerAdapter adAdapter, ArgLoadAd argLoad, AdPlayerError error)
    {
        ExtentionFun.CLog("广告监听  o_game_send_Failed");
        melravan_game_send("激励视频", AdsID, "2000", "失败");
    }
    static void OnAdShow(ArgShowAd argShow, ArgLoadAd argLoad)
    {
        ExtentionFun.CLog("广告监听  o_game_show");
        // argShow.name fills both ad_position and rit_scene_describe, while rit_scene is always
        // the string 0.
        melravan_game_show("激励视频", argShow.name, "Buff", AdsID, "0", argShow.name);
    }
    static void OnAdShowEnd(bool isComplete, ArgShowAd argShow, ArgLoadAd argLoad)
    {
        ExtentionFun.CLog($"广告监听  o_game_show_end");
        // A close that did not complete the video is reported as 失败.
        melravan_game_show_end("激励视频", argShow.name, "Buff", AdsID, isComplete ? "成功" : "失败");
    }

    /// <summary>
    /// 广告请求事件
    /// </summary>
    /// <param name="ad_type">广告类型</param>
    /// <param name="rit_id">广告位id</param>
    public static void melravan_game_request(string ad_type, string rit_id)
    {
        // The sender uses the shared fields plus ad_type and rit_id.
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("rit_id", rit_id);
        MelravanAnalysis.Event("melravan_game_request", json);
    }

    /// <summary>
    /// 广告准备就绪
    /// </summary>
    /// <param name="ad_type">广告类型</param>
    /// <param name="rit_id">广告位id</param>
    /// <param name="ad_code">广告id</param>
    /// <param name="result">准备就绪或失败</param>
    public static void melravan_game_send(string ad_type, string rit_id, string ad_code, string result)
    {
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("rit_id", rit_id);
        json.Add("ad_code", ad_code);
        json.Add("result", result);
        MelravanAnalysis.Event("melravan_game_send", json);
    }

    /// <summary>
    /// 按钮展示事件
    /// </summary>
    /// <param name="ad_type">广告类型【参考附录】</param>
    /// <param name="ad_position">广告位置【参考附录】</param>
    /// <param name="ad_position_type">广告位置类型【参考附录】</param>
    /// <param name="rit_id">广告位id</param>
    public static void melravan_game_button_show(string ad_type, string ad_position, string ad_position_type, string rit_id)
    {
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("ad_position", ad_position);
        json.Add("ad_position_type", ad_position_type);
        json.Add("rit_id", rit_id);
        MelravanAnalysis.Event("melravan_game_button_show", json);
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="ad_type">广告类型【参考附录】</param>
    /// <param name="ad_position">广告位置【参考附录】</param>
    /// <param name="ad_position_type">广告位置类型【参考附录】</param>
    /// <param name="rit_id">广告位id</param>
    public static void melravan_game_button_click(string ad_type, string ad_position, string ad_position_type, string rit_id)
    {
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("ad_position", ad_position);
        json.Add("ad_position_type", ad_position_type);
        json.Add("rit_id", rit_id);
        MelravanAnalysis.Event("melravan_game_button_click", json);
    }

    /// <summary>
    /// 展示事件
    /// </summary>
    /// <param name="ad_type">广告类型【参考附录】</param>
    /// <param name="ad_position">广告位置【参考附录】</param>
    /// <param name="ad_position_type">广告位置类型【参考附录】</param>
    /// <param name="rit_id">广告位id</param>
    /// <param name="rit_scene">场景id</param>
    /// <param name="rit_scene_describe">场景名称</param>
    public static void melravan_game_show(string ad_type, string ad_position, string ad_position_type, string rit_id, string rit_scene, string rit_scene_describe)
    {
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("ad_position", ad_position);
        json.Add("ad_position_type", ad_position_type);
        json.Add("rit_id", rit_id);
        json.Add("rit_scene", rit_scene);
        json.Add("rit_scene_describe", rit_scene_describe);
        MelravanAnalysis.Event("melravan_game_show", json);
    }

    /// <summary>
    /// 广告播放完
    /// </summary>
    /// <param name="ad_type">广告类型【参考附录】</param>
    /// <param name="ad_position">广告位置【参考附录】</param>
    /// <param name="ad_position_type">广告位置类型【参考附录】</param>
    /// <param name="rit_id">广告位id</param>
    /// <param name="result">成功或失败</param>
    public static void melravan_game_show_end(string ad_type, string ad_position, string ad_position_type, string rit_id, string result)
    {
        JSONObject json = GetJsonObject();
        json.Add("ad_type", ad_type);
        json.Add("ad_position", ad_position);
        json.Add("ad_position_type", ad_position_type);
        json.Add("rit_id", rit_id);
        json.Add("result", result);
        MelravanAnalysis.Event("melravan_game_show_end", json);
    }
}
