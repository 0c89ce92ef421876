/*
 * Handles hits on a fish. It keeps the fish's hit points in its save item, applies damage, knocks
 * the fish to a point with a tween, and shows a health bar while the fish is partly hurt. Impact
 * is the entry point: damage is applied at once, and the death check runs only when the knockback
 * tween ends. On death the collider is turned off, the fish enters its death state, the reward
 * command runs and the fish is sent to the boat's cabin. CMD_FISH_OnFishDeath adds the fish's
 * produce, experience and level count to player data.
 */
using UnityEngine;
using DORLABEX.EventDispacher;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DORLABEX.Logging;
using DORLABEX.Math;
using static AIMove;

namespace FishIdle
{
    /// <summary>
    /// 这个类是额外附加在鱼的身体上的组件，用来响应子弹的碰撞和处理伤血。
    /// </summary>
    public class FishTarget : MonoBehaviour
    {
        public FishBase fishBase;
        public FishSaveItem saveItem;
        /// <summary>
        /// Reads and writes saveItem.h directly, so damage is kept in the save item.
        /// </summary>
        public HugeNum HP
        {
            get { return saveItem.h; }
            set { saveItem.h = value; }
        }

        public FishInfo talbeInfo;
        public FishConf conf;
        public FishingBarCtr fishingBarCtr;

        public BoxCollider boxCollider;

        TweenerCore<Vector3, Vector3, VectorOptions> tw;

        public float DmgCD;
        private void Awake()
        {
            boxCollider = transform.GetComponent<BoxCollider>();
        }

        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so on the first enable talbeInfo may still be
            // unset and GetHPRatio returns 1. A bar appears only for a ratio strictly between 0
            // and 1.
            var hpRatio = GetHPRatio();
            if (hpRatio < 1 && hpRatio > 0)
            {
                SetBarValue(hpRatio);
            }
            EnableBox();
        }

        private void OnDisable()
        {
            // The bar is hidden and the reference dropped, so a re-enabled fish asks the bar
            // manager for a bar again.
            if (fishingBarCtr)
            {
                fishingBarCtr.gameObject.SetActive(false);
                fishingBarCtr = null;
            }
        }

        void Start()
        {
            fishBase = transform.GetComponent<FishBase>();
            saveItem = fishBase.saveData;
            talbeInfo = fishBase.talbeInfo;
            conf = fishBase.conf;
        }

        private void Update()
        {
            // Counts down by frame time and stops at 0.
            DmgCD = Mathf.Max(0, DmgCD - Time.deltaTime);
        }

        public void EnableBox()
        {
            boxCollider.enabled = true;
        }

        public void DisAbleBox()
        {
            boxCollider.enabled = false;
        }
        /// <summary>
        /// 将血条与鱼绑定
        /// </summary>
        /// <param name="b"></param>
        public void SetBar(FishingBarCtr b)
        {
            fishingBarCtr = b;
        }
        /// <summary>
        /// 设置血条
        /// </summary>
        /// <param name="ratio">当前生命值比上总生命值</param>
        public void SetBarValue(float ratio)
        {
            // Fetches a bar lazily on first use; if the manager returns none, the value is
            // skipped.
            if (null == fishingBarCtr)
            {
                var box = DataManager.Instance._sysBox;
                fishingBarCtr = box.fishingBarMgr.GetFishingBar(this);

            }
            if (null != fishingBarCtr)
            {
                fishingBarCtr.PValue = ratio;
            }
        }
        /// <summary>
        /// 伤血，伤血的结果也会反映到鱼血条上面。
        /// </summary>
        /// <param name="dmg">Dmg.</param>
        public bool Dmg(HugeNum dmg)
        {
            bool result = true;
            HugeNum newHp = HP - dmg;
            // HP never goes below zero. HP 30 hit by 50 gives newHp -20, so HP is set to 0 and
            // false is returned; a hit that leaves HP above zero returns true.
            if (newHp.IsNegative() || newHp == HugeNum.zero)
            {
                HP = HugeNum.zero;
                result = false;
            }
            else
            {
                HP = newHp;
            }

            var ratio = HP / talbeInfo.blood;
            // The bar updates only when the ratio fits a float.
            if (ratio.TryGetFloat(out float hpRatio))
            {
                SetBarValue(hpRatio);
            }
            return result;
        }

        public float GetHPRatio()
        { 
            if (talbeInfo != null)
            {
                var ratio = HP / talbeInfo.blood;
                if (ratio.TryGetFloat(out float v))
                {
                    return v;
                }
            }
            return 1;
        }

        public void Impact(Vector3 endPos, HugeNum dmg)
        {
            // Killing the running knockback stops it where it is. DOTween's Kill does not complete
            // the tween, so its death check is skipped and the new tween's callback takes over.
            if (tw != null)
            {
                ((Tween)tw).Kill();
                tw = null;
            }

            Dmg(dmg);
            DataManager.Instance._sysBox.brivaRioController.PlayVibration();
            tw = transform.DOMove(endPos, 0.7f).SetEase(Ease.OutExpo).OnComplete((() =>
            {
                tw = null;
                // Death is checked only after the 0.7-second move ends, so the fish finishes its
                // knockback first.
                if (HP.IsNegative() || HP == HugeNum.zero)
                {
                    OnFishDeath();
                }
            }
            ));
        }

        private void OnFishDeath()
        {
            // The collider is disabled first so further bullets no longer hit the dead fish.
            DisAbleBox();
            fishBase.stateMachine.ChangeState(FishStateId.Death);

            CMD_FISH_OnFishDeath cmdDeath = new CMD_FISH_OnFishDeath(talbeInfo);
            cmdDeath.Execute();
            var target = DataManager.Instance._sysBox.mainScene.boatCtr.cabin;
            fishBase.ToBoat(target);//跑回船
            fishingBarCtr.ReleaseBar();

        }
    }

    /// <summary>
    /// 响应鱼死亡的命令
    /// </summary>
    public class CMD_FISH_OnFishDeath : ICMD
    {
        private FishInfo tableInfo;
        public CMD_FISH_OnFishDeath(FishInfo talbeInfo)
        {
            tableInfo = talbeInfo;
        }
        public void Execute()
        {
            //用鱼表的奖励数据来修改玩家数据
            PlayerData p = DataManager.Instance.playerData;
            p.Boat_Fish.Add(tableInfo.produce);
            // Experience is doubled while the AD_EXP buff timer is above zero. Adding to Boat_Fish
            // above also triggers FishBoardManager.Refresh.
            var curADIsOpen = DataManager.Instance.mainScene.adBuffManager.GetBuff(CDTimerType.AD_EXP) > 0;
            p.CurrentExp.Add(tableInfo.exp * (curADIsOpen ? 2 : 1));
            p.Boat_FishDic.AddValue(tableInfo.level, 1);
        }
    }
}
