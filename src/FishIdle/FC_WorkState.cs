/*
 * Production loop of the factory. Each cycle lasts GetCD seconds and fills the progress bar; when
 * it ends, CMD_FC_WorkOnce moves fish into fish material, and the state switches to FullFishMat or
 * NoFish if either limit is reached. The ad double buff does not shorten the cycle: it doubles the
 * amount moved per cycle and switches the arrow row. While the state is active, the buff is
 * tracked live through GlobalEvent.AdDoubleBuff.
 */
using System;
using DORLABEX.EventDispacher;
using DORLABEX.Math;

namespace FishIdle
{
    public class FC_WorkState : FC_BaseState, FSM.IState<FCStateId>
    {
        /// <summary>
        /// Seconds left in the current cycle; reset to fullCD on Enter and after each completed
        /// cycle.
        /// </summary>
        private float cd;

        private CMD_FC_WorkOnce cmd;

        public FC_WorkState(FactoryWorkCtr ctr) : base(ctr)
        {
            cmd = new CMD_FC_WorkOnce();
        }

        private float fullCD => _factoryTable.GetCD();
        /// <summary>
        /// Multiplier on the amount produced per cycle: 2 while the AD_FC buff has time left,
        /// otherwise 1.
        /// </summary>
        private float speed => _sysBox.adBuffManager.GetBuff(CDTimerType.AD_FC) > 0 ? 2f : 1f;
        private float Bar
        {
            set
            {
                value = UnityEngine.Mathf.Clamp01(value);
                refs.bar.fillAmount = value;
            }
        }
        public FCStateId StateId => FCStateId.Work;

        public void Enter()
        {
            AddEvents();
            cd = fullCD;
            Bar = 0;
            bool isDouble = _sysBox.adBuffManager.GetBuff(CDTimerType.AD_FC) > 0;
            refs.Double(isDouble);
        }

        protected override void AddEvents()
        {
            base.AddEvents();
            GlobalEvent.AdDoubleBuff.Add(OnDoubleChanged, 1000, false);
        }

        protected override void RemoveEvents()
        {
            base.RemoveEvents();
            GlobalEvent.AdDoubleBuff.Remove(OnDoubleChanged);
        }

        private void OnDoubleChanged(CDTimerType arg1, float arg2)
        {
            if (CDTimerType.AD_FC == arg1)
            {
                refs.Double(arg2 > 0);
            }
        }

        public void Update()
        {
            // Time that overshoots zero is not carried into the next cycle, because cd is reset to
            // fullCD rather than added to.
            cd -= UnityEngine.Time.deltaTime;
            if (cd <= 0)
            {
                cmd.speed = speed;
                cmd.Execute();
                GlobalEvent.OnFCWorkOnce.Emit();
                if (_factoryTable.IsFishMatFull())
                {
                    ChangeState(FCStateId.FullFishMat);
                    return;
                }
                if (playerData.FC_Fish.IsZeroOrNegative())
                {
                    ChangeState(FCStateId.NoFish);
                    return;
                }
                // Shows a full bar for this frame; the next Update draws progress from the fresh
                // cd.
                Bar = 1f;
                cd = fullCD;
            }
            else
            {
                // Progress is the elapsed fraction of the cycle, e.g. fullCD 5 and cd 3 give 1 -
                // 3/5 = 0.4.
                var f = 1 - cd / fullCD;
                Bar = f;
            }
        }

        public void Exit()
        {
            RemoveEvents();
            refs.StopWork();
        }
    }

    /// <summary>
    /// One production step: takes GetOnceProduce times speed from FC_Fish and adds it to
    /// FC_FishMaterial. If Sub reports failure, whatever is left in the pool is moved instead and
    /// the pool is set to zero. For example, once-produce 10 at speed 2 asks for 20; with 15 fish
    /// left and Sub failing, 15 is moved.
    /// </summary>
    public class CMD_FC_WorkOnce : ICMD
    {
        public float speed = 1f;

        public void Execute()
        {
            var onCeProduce = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FactoryTable>()
                .GetOnceProduce() * (HugeNum)speed;
            if (!DataManager.Instance.playerData.FC_Fish.Sub(onCeProduce, true))
            {
                onCeProduce = DataManager.Instance.playerData.FC_Fish.value;
                DataManager.Instance.playerData.FC_Fish.Set(0, true);
            }
            DataManager.Instance.playerData.FC_FishMaterial.Add(onCeProduce,true);
        }
    }
}
