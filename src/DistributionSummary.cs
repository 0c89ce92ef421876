using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using DL.Config;
using DORLABEX.Util;

/// <summary>
/// 产生分发版本的简要信息
/// </summary>
public class DistributionSummary
{
    
    public static string appIdentifier
    {
        get { return UnityEngine.Application.identifier; }
    }

    public static string appVersion
    {
        get { return UnityEngine.Application.version;}
    }
    

    public static string appBundleVersion
    {
        get { return "todo";}
    }

    public static string unityVersion
    {
        get { return "todo";}
    }

    /// <summary>
    /// 指示本次打包是否由Jenkins执行
    /// </summary>
    public static bool buildViaJenkins
    {
        get { return false; }
    }

    /// <summary>
    /// 打包时间
    /// </summary>
    public static DateTime buildTime
    {
        get
        {
            string s = LayeredConfig.Instance.Get("dl.core.bt");
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    s = s.Substring(1);
                    var utc = TimeUtil.UnixTimestampToDateTime(Int64.Parse(s));
                    var l = utc.ToLocalTime();
                    return l;
                } catch (Exception) { }
            }
            return TimeUtil.Epoch.ToLocalTime();
        }
    }

    /// <summary>
    /// 渠道
    /// </summary>
    public static string distChannel
    {
        get { return LayeredConfig.Instance.Get("dl.ohy.channel"); }
    }

    /// <summary>
    /// 广告 code Android
    /// </summary>
    public static string rewardVideoCode_Android
    {
        get { return LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.android"); }
    }

    /// <summary>
    /// 广告 code iOS
    /// </summary>
    public static string rewardVideoCode_iOS
    {
        get { return LayeredConfig.Instance.Get("dl.ohy.rewardVideoCode.ios"); }
    }

    /// <summary>
    /// git 分支
    /// </summary>
    public static string gitBranch
    {
        get { return LayeredConfig.Instance.Get("dl.core.gitBranch"); }
    }

    /// <summary>
    /// git changelog
    /// </summary>
    public static string gitChangelog
    {
        get { return LayeredConfig.Instance.Get("dl.core.changelog"); }
    }

    public static string summaryReport
    {
        get
        {
            var comps = new List<string>();
            comps.Add($"identifier='{appIdentifier}'");
            comps.Add($"appVer='{appVersion}'");
            comps.Add($"build='{appBundleVersion}'");
            comps.Add($"unityVer='{unityVersion}'");
            comps.Add($"jenkinsBuild='{buildViaJenkins}'");
            comps.Add($"buildTime='{buildTime}'");
            comps.Add($"channel='{distChannel}'");
            comps.Add($"adCode_Android='{rewardVideoCode_Android}'");
            comps.Add($"rewardVideoCode_iOS='{rewardVideoCode_iOS}'");
            comps.Add($"gitBranch='{gitBranch}'");
            comps.Add($"gitChangelog='{gitChangelog}'");
            return string.Join(", ", comps);
        }
    }
}
