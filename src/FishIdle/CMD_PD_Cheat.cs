/*
 * Debug helpers that grow the player's gold, or any HugeNumProperty passed in, by adding a
 * multiple of its current value or a fixed amount. The file also has a trigger that emits the
 * push-fish event whenever a collider enters it.
 */
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class CMD_GoldCount 
    {
        public void ExecuteMult(int m = 1)
        {
            var tar = MBSingleton<DataManager>.Instance.playerData.goldCount;
            // A zero value is first set to 1 without a broadcast, so the multiply step has
            // something to grow.
            if (tar.value.IsZero())
            {
                tar.Set(1, false);
            }

            // Adds value times m, so the result is m+1 times the old value: 5 with m=2 gives
            // 5+10=15.
            tar.Add(tar.value * m);
        }

        public void ExecuteAdd(DORLABEX.Math.HugeNum v)
        {
            MBSingleton<DataManager>.Instance.playerData.goldCount.Add(v);
        }
    }

    public class CMD_PD_HugeNum_Cheat 
    {
        HugeNumProperty data;

        public CMD_PD_HugeNum_Cheat(HugeNumProperty pd)
        {
            data = pd;
        }

        public void ExecuteMult(int m = 1)
        {
            if (data.IsZeroOrNegative())
            {
                data.Set(1, false);
            }

            data.Add(data.value * m);
        }

        public void ExecuteAdd(DORLABEX.Math.HugeNum v)
        {
            data.Add(v);
        }
    }

    public class PushFishTrigger : TriggerEventBase
    {
        protected override void Awake()
        {
            base.Awake();

            // Tells the controller on the shared data manager that this trigger is in use, as soon
            // as the trigger wakes.
            MBSingleton<DataManager>.Instance._sysBox.brivaRioController.UsePushFishTrigger = true;
        }
        public override void OnTriggerEnterAction(Collider other)
        {
            GlobalEvent.PushFishEvent.Emit();
        }
    }
}
