/*
 * Plain, non-MonoBehaviour holder that collects the main scene's managers into public fields when
 * it is constructed. References are captured once, so a box built before the scene is set up keeps
 * nulls. Each field is only as current as the moment of construction.
 */
using DORLABEX.UI;
using DL.View;
using DORLABEX.View;
using FishIdle;

/// <summary>
/// 整合
/// </summary>
public class SysBox
{
    public MainScene mainScene;
    public MgrSO mgrSo;
    public TotalConfSO totalConfSo;
    public TotalCSVTablesSO totalCsvTablesSo;
    public PlayerData playerData;
    public BrivaRioController brivaRioController;
    public DORLABEX.UI.UIDirector uikit;
    public FishMananger fishMananger;
    public AwardFlyMgr flyIconMgr;
    public FishingBarMgr fishingBarMgr;
    public AdBuffManager adBuffManager;
    public MgrBuff mgrBuff;
    public AudioMgr audioMgr;

    public SysBox()
    {
        // The lookup uses the fixed scene name MainScene; any other name leaves every scene
        // reference null.
        mainScene = SceneScriptBase.GetSceneScript("MainScene") as MainScene;
        if (null != mainScene)
        {
            mgrSo = mainScene.mgrSo;
            totalConfSo = mgrSo.totalConfSO;
            totalCsvTablesSo = mgrSo.csvTablesSo;
            playerData = mainScene.playerData;
            brivaRioController = mainScene.brivaRioController;
            fishMananger = mainScene.fishMananger;
            flyIconMgr = mainScene.flyIconMgr;
            fishingBarMgr = mainScene.fishingBarMgr;
            adBuffManager = mainScene.adBuffManager;
            mgrBuff = mainScene.mgrBuff;
            audioMgr = mainScene.audioMgr;
        }
        // Read even when the scene lookup fails, because UIKit is static on MainScene.
        uikit = MainScene.UIKit;
    }
}
