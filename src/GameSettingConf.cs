/*
 * Asset of prefab references read through DataManager, including the icon prefabs and effect list
 * AwardFlyMgr uses.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettingConf", menuName = "&&FishIdle/游戏配置")]
public class GameSettingConf : ScriptableObject
{
    public GameObject m_UIRootPrefab = null;
    public GameObject m_GoldIconPrefab = null;
    public GameObject m_GemIconPrefab = null;
    public GameObject m_FishIconPrefab = null;
    public GameObject m_CrystalPrefab = null;
    
    /// <summary>
    /// AwardFlyMgr reads index 0 for the big effect and index 1 for the small one, so the list
    /// needs at least two entries.
    /// </summary>
    public List<GameObject> m_BuffFlyEffects;//超级吸铁/超级金币 飞行
    
    public GameObject WaterSplash;
    // ui 飞行动画结束 鱼头板子
    public GameObject FishBoardPrefab;

    public List<FRFlayIconObj> frIcons;

    public GameObject generalUISound;
    public GameObject GetSoundPrefab(string name)
    {
        this.CLog("待补充方法体");
        return new GameObject();
    }

    void CLog(string content) => content.CLog();
}


/// <summary>
/// Serializable so the frIcons list can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class FRFlayIconObj
{
    public GameObject go;
    public FishIdle.FloatingRewardType fr_type;
}
