/*
 * Plays a reward burst: pooled icons spring outward from a start point, fly to the matching
 * currency icon on the main UI, and leave a one-shot effect at the start. AwardFlyFunc resolves
 * the target icon and creates the type's pool on first use. For each icon it fetches an object
 * through CreateAnimObject, places it, and runs a DOTween sequence whose completion returns the
 * object through ReclaimObject. The pools live as long as the manager and are shared by every
 * call, so CreateAnimObject works for a type only after AwardFlyFunc has created that type's pool.
 */
using UnityEngine;
using DG.Tweening;
using DORLABEX.Cache;
using DL.Cache;
using DORLABEX.Util;
using FishIdle;

//动画放在主界面的同一层级
public class AwardFlyMgr
{
    /// <summary>
    /// One pool per award type: Gold uses goldAnimPool, Gem uses cashAnimPool, Fish uses
    /// woodAnimPool and Crystal uses crystalAnimPool. Each stays null until the first AwardFlyFunc
    /// call of its type, which sizes it with that call's flyCount; later calls reuse it whatever
    /// count they pass.
    /// </summary>
    private ObjectPool<GameObject> goldAnimPool = null;
    private ObjectPool<GameObject> cashAnimPool = null;
    private ObjectPool<GameObject> woodAnimPool = null;
    private ObjectPool<GameObject> crystalAnimPool = null;
    private GameObject smokeObj = null;
    private MainScene mainScene = null;

    public AwardFlyMgr()
    {
        // Resolved once here; AwardFlyFunc reads its uIScriptObject for the parent of every flying
        // icon, so the MainScene script has to be findable when the manager is constructed.
        mainScene = DORLABEX.View.SceneScriptBase.GetSceneScript("MainScene") as MainScene;
    }

    /// <summary>
    /// Fetches an icon from the type's pool with a factory that instantiates the configured prefab
    /// under parent and a callback that readies the object; Gem and Gold also get scale and
    /// rotation reset, and any other type yields null.
    /// </summary>
    private GameObject CreateAnimObject(AwardType type, Transform parent)
    {
        GameObject animObj = null;
        if (type == AwardType.Gem)
        {
            animObj = cashAnimPool.GetOrCreate((() =>
            {
                return GameObject.Instantiate(DataManager.Instance.gameSettingConf.m_GemIconPrefab, parent);
            }), (go =>
            {
                Transform trans = go.transform;
                trans.localScale = Vector3.one;
                trans.localEulerAngles = Vector3.zero;
                go.SetActive(true);
            }));
        }
        else if (type == AwardType.Gold)
        {
            animObj = goldAnimPool.GetOrCreate((() =>
            {
                return GameObject.Instantiate(DataManager.Instance.gameSettingConf.m_GoldIconPrefab, parent);
            }), (go =>
            {
                Transform trans = go.transform;
                trans.localScale = Vector3.one;
                trans.localEulerAngles = Vector3.zero;
                go.SetActive(true);
            }));
        }
        else if (type == AwardType.Fish)
        {
              animObj = woodAnimPool.GetOrCreate((() =>
              {
                  return GameObject.Instantiate(DataManager.Instance.gameSettingConf.m_FishIconPrefab, parent);
              }), (go =>
              {
                  Transform trans = go.transform;
                  go.SetActive(true);
              }));  
        }
        else if(type == AwardType.Crystal)
        {
            animObj = crystalAnimPool.GetOrCreate((() =>
            {
                return GameObject.Instantiate(DataManager.Instance.gameSettingConf.m_CrystalPrefab, parent);
            }), (go =>
            {
                Transform trans = go.transform;
                go.SetActive(true);
            }));  
        }

        return animObj;
    }
    
    //组件回收
    private void ReclaimObject(GameObject obj, AwardType type)
    {
        if (AwardType.Gem == type)
        {
            cashAnimPool.Reclaim(obj, (go => { GameObject.Destroy(go); }), (go => { go.SetActive(false); }));
        }
        else if (AwardType.Gold == type)
        {
            goldAnimPool.Reclaim(obj, (go => { GameObject.Destroy(go); }), (go => { go.SetActive(false); }));
        }
        else if (AwardType.Fish == type)
        {
            woodAnimPool.Reclaim(obj, (go => { GameObject.Destroy(go); }), (go => { go.SetActive(false); }));
        }
        else if(AwardType.Crystal == type)
        {
            crystalAnimPool.Reclaim(obj, (go => { GameObject.Destroy(go); }), (go => { go.SetActive(false); }));
        }
    }

    /// <summary>
    /// 从指定物体的位置，向上层UI飞出奖励效果
    /// </summary>
    public void AwardFlyFunc(AwardType type, Transform selfTrs, int flyCount = 10,bool isBigFx = true)
    {
        // With no source transform the joystick's transform is used; either way its position is
        // passed on as a world position.
        if (null == selfTrs)
        {
            selfTrs = DataManager.Instance.mainScene.joystick.transform;
        }

        AwardFlyFunc(type, selfTrs.position, flyCount,isBigFx, true);
    }

    public void AwardFlyFunc(AwardType type, Vector3 startPos, int flyCount, bool isBigFX, bool isWorldPos) //飞行分为两种 1.屏幕位置 2.世界位置
    {
        if(type == AwardType.UnKnow)
            return;
        // Each type maps to its icon on the main UI; any value outside the four handled types is
        // logged and ends the call before a pool or icon is created.
        Transform endTarget = null;

        if (type == AwardType.Gem) {
            endTarget = DORLABEX.UI.UIMain_V.PearIconTrans;
        } else if (type == AwardType.Gold) {
            endTarget = DORLABEX.UI.UIMain_V.GoldIconTrans;
        } else if (type == AwardType.Fish) {
            endTarget = DORLABEX.UI.UIMain_V.FishIconTrans;
        } else if (type == AwardType.Crystal) {
            endTarget = null;
        } else {
            Debug.LogError("AwardFlyFunc: unkown icon!!");
            return;
        }
        if (type == AwardType.Gold)
        {
            goldAnimPool = null == goldAnimPool ? new ObjectPool<GameObject>(flyCount, false, null, null) : goldAnimPool;
        }
        else if (type == AwardType.Gem)
        {
            cashAnimPool = null == cashAnimPool ? new ObjectPool<GameObject>(flyCount, false, null, null) : cashAnimPool;
        }
        else if (type == AwardType.Fish)
        {
            woodAnimPool = null == woodAnimPool ? new ObjectPool<GameObject>(flyCount, false, null, null) : woodAnimPool;
        }
        else if(type == AwardType.Crystal)
        {
            crystalAnimPool = null == crystalAnimPool ? new ObjectPool<GameObject>(flyCount, false, null, null) : crystalAnimPool;
        }
        //计算坐标点
        int count = flyCount;
        // Icons are spread evenly round a circle, each pushed by up to 40% of its slot: with
        // flyCount 10 the slot is 2π/10 ≈ 0.63 rad (36°), so icon 3 lands between 108° and about
        // 122°, at a random radius of 1.6 to 3.2 units. A flyCount of 0 skips the loop and the
        // effect goes to the world origin.
        float angle = 2 * Mathf.PI / count;
        Transform parent = mainScene.uIScriptObject.UIAnimationArea.Find("UIFlyCoin");
        Vector3 simulateEndPos = new Vector3();
        for (int i = 0; i < count; i++)
        {
            float tempAngle = angle * i + UnityEngine.Random.Range(0, 0.4f) * angle;
            Vector3 finalItemPos = Vector3.zero;


            //随机飞行距离
            float flyDis = UnityEngine.Random.Range(1.6f, 3.2f);
            finalItemPos.x = Mathf.Cos(tempAngle) * flyDis;
            finalItemPos.y = Mathf.Sin(tempAngle) * flyDis;

            GameObject obj = CreateAnimObject(type, parent);
            RectTransform itemRectTransform = obj.transform as RectTransform;
            // World positions are set directly; otherwise startPos is treated as an anchored
            // position within the parent.
            if (isWorldPos)
            {
                itemRectTransform.position = startPos;
            }
            else
            {
                itemRectTransform.anchoredPosition = startPos;
            }

            simulateEndPos = itemRectTransform.position;

            Sequence sequence = DOTween.Sequence();
            //计算中间位置
            Vector3 finalPos = itemRectTransform.position + finalItemPos;
            float distance1 = Vector3.Distance(itemRectTransform.position, finalPos);
            // The hop lasts a third of its length, so 1.6 to 3.2 units take about 0.53 to 1.07 s;
            // PrependInterval then puts a random 0.2–0.3 s wait ahead of it.
            sequence.Append(itemRectTransform.DOMove(finalPos, distance1 / 3).SetEase(Ease.OutBack));
            sequence.PrependInterval(UnityEngine.Random.Range(0.2f, 0.3f));
            float distance = Vector3.Distance(endTarget.position, finalPos);
            // The target icon's world position goes to screen space through the master canvas
            // camera and back onto the canvas plane; the second leg lasts its distance from the
            // hop end divided by 20.
            Vector3 pos1 = MainScene.UIKit.viewMasterCanvas.worldCamera.WorldToScreenPoint(endTarget.position);
            Vector3 pos = DLUtils.ScreenToUGUIPoint(MainScene.UIKit.viewMasterCanvas, pos1);

            sequence.Append(itemRectTransform.DOMove(pos, distance / 20).SetEase(Ease.OutExpo));
            sequence.OnComplete(() =>
            {
                //回收组件

                ReclaimObject(obj, type);
            });
            sequence.Play();
        }
        //实例化飞行特效
        GameObject prefab = DataManager.Instance.gameSettingConf.m_BuffFlyEffects[isBigFX ? 0 : 1];
        smokeObj = GameObject.Instantiate(prefab);
        smokeObj.transform.SetParent(MainScene.UIKit.viewMasterCanvas.transform);
        smokeObj.transform.localScale = Vector3.one * (isBigFX ? 150 : 75);
        smokeObj.transform.localPosition = Vector3.zero;
        smokeObj.transform.position = simulateEndPos;
        smokeObj.SetActive(false);
        smokeObj.SetActive(true);
    }

    private void ChangeNumBer()
    {
    }

    public void CreateFlyEffect(Vector3 pos, string numTxt, AwardType type)
    {
    }
   
    
}
