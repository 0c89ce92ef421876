/*
 * 3D workshop model in the scene. It shows the lock group, the info and board groups, the unlock
 * cost, the output per minute, the product name, the warehouse capacity and a segmented storage
 * bar. Start fills everything once. After that, each player-data event redraws only the parts it
 * affects: the workshop state toggles the groups, the level updates the bar, output and warehouse,
 * product updates the bar, the stage updates the name, and gold recolours the cost. Handlers
 * ignore every id but wsid.
 */
using DORLABEX.Math;
using DORLABEX.Util;
using TMPro;
using UnityEngine;

namespace FishIdle
{
    public class WSModelCtr : SysBase
    {
        public int wsid=1;
        [SerializeField] private ProgressBar3D Bar;
        public TextMeshPro lockInfo3d;
        public  I2FormatText outPutText;
        public I2Label                productName;

        public I2FormatText           wareHouseText;
        public GameObject Lock, Info , Boad;

        /// <summary>
        /// The lock text's colour from Awake, restored whenever gold covers the unlock cost.
        /// </summary>
        private Color orginColor;
        private WorkShopTable table;

        private void Bind()
        {
            Bar = transform.GetComponentInChildren<ProgressBar3D>();
            if (Bar)
            {
                Bar.Bind();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (null != lockInfo3d)
            { 
                // Recorded only when a lock text exists. Otherwise it stays default and is never
                // used, because every use checks the same null.
                orginColor  =  lockInfo3d.color;
            }
            table = totalCsvTablesSo.GetTable<WorkShopTable>();
        }

        /// <summary>
        /// OnStageChanged listens to WS_States and OnStageValueChanged listens to WS_Stage. The
        /// names are close, but the data differs.
        /// </summary>
        protected override void AddEvent()
        {
            playerData.WS_States.OnValueChangedTrigger.Add(OnStageChanged);
            playerData.WS_Level.OnValueChangedTrigger.Add(OnLevelChanged);
            playerData.WS_Product.OnValueChangedTrigger.Add(OnProductValueChanged);
            playerData.WS_Stage.OnValueChangedTrigger.Add(OnStageValueChanged);
            playerData.goldCount.OnValueChangedTrigger.Add(RefreshLockInfoColor);
        }

        protected override void RemoveEvent()
        {
            playerData.WS_States.OnValueChangedTrigger.Remove(OnStageChanged);
            playerData.WS_Level.OnValueChangedTrigger.Remove(OnLevelChanged);
            playerData.WS_Product.OnValueChangedTrigger.Remove(OnProductValueChanged);
            playerData.WS_Stage.OnValueChangedTrigger.Remove(OnStageValueChanged);
            playerData.goldCount.OnValueChangedTrigger.Remove(RefreshLockInfoColor);
        }

        /// <summary>
        /// The order has no data dependency: each Refresh reads the current player data and table
        /// on its own.
        /// </summary>
        private void Start()
        {
            RefreshLockInfo();
            RefreshStage();
            RefreshBar();
            RefreshOutPut();
            RefreshProductName();
            RefreshWareHouse();
        }

        private void OnProductValueChanged(int arg1)
        {
            if (CheckId(arg1))
                RefreshBar();
        }

        /// <summary>
        /// Redraws the groups for the workshop state. The lock cost text and colour are not
        /// refreshed here.
        /// </summary>
        private void OnStageChanged(int arg1)
        {
            if (CheckId(arg1))
                RefreshStage();
        }
        /// <summary>
        /// A level change can alter capacity, so the bar is recomputed together with the output and
        /// warehouse texts.
        /// </summary>
        private void OnLevelChanged(int arg1)
        {
            if (CheckId(arg1))
            {
                RefreshBar();
                RefreshOutPut();
                RefreshWareHouse();
            }
        }
        /// <summary>
        /// The product name follows WS_Stage, which is also what the controller uses to pick the
        /// product icon.
        /// </summary>
        private void OnStageValueChanged(int arg1)
        {
            if (CheckId(arg1))
                RefreshProductName();
        }

        void RefreshLockInfo()
        {
            // The cost text is set only while the state compares at or below Lock. After
            // unlocking, the last text stays but the Lock group is hidden.
            if (playerData.WS_States.Get(wsid) <= WSState.Lock)
            {
                if (null != lockInfo3d)
                {
                    HugeNum cost = table.GetUnlockCost(wsid);
                    lockInfo3d.text = BrivaRioController.goldIcon + cost.ToString();
                }
            }

            RefreshLockInfoColor();
        }

        void RefreshLockInfoColor()
        {
            if (playerData.WS_States.Get(wsid) <= WSState.Lock)
            {
                if (null != lockInfo3d)
                {
                    HugeNum cost = table.GetUnlockCost(wsid);
                    // Red when gold is below the cost, otherwise the colour from Awake. Only
                    // states at or below Lock are recoloured.
                    lockInfo3d.color = playerData.goldCount.value.BiggerOrEqu(cost) ? orginColor : Color.red;
                }
            }
        }

        private void RefreshStage()
        {
            // NoPlan and Plan hide all three groups, Lock shows only the lock group, and the
            // unlocked states show the info and board groups.
            switch (playerData.WS_States.Get(wsid))
            {
                case WSState.NoPlan:
                case WSState.Plan:
                    SetActive(Lock, false);
                    SetActive(Info, false);
                    SetActive(Boad, false);
                    break;
                case WSState.Lock:
                    SetActive(Lock, true);
                    SetActive(Info, false);
                    SetActive(Boad, false);
                    break;
                case WSState.UnLock_Upgrade:
                case WSState.Unlock_Advance:
                case WSState.Unlock_Max:
                    SetActive(Lock, false);
                    SetActive(Info, true);
                    SetActive(Boad, true);
                    break;
                // None leaves all three groups as they were, and an unlisted value throws.
                case WSState.None:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void RefreshOutPut()
        {
            var  formulaValue=(table.GetCurOutPutPerMin(wsid));
            // The format is set before each call so the single argument fills the {0} slot.
            outPutText.tmpFmt = "{0}/分";
            outPutText.TextFormate(new string[] { formulaValue.ToString() });
        }

        private void RefreshProductName()
        {
            var info = table.GetCurProductInfo(wsid);
            productName.SetKey(info.name);
        }

        private void RefreshWareHouse()
        {
            var formulaValue=(table.GetCurWareHouseMax(wsid));
            wareHouseText.tmpFmt = "库存{0}";
            wareHouseText.TextFormate(new string[] { formulaValue.ToString() });
        }

        private void RefreshBar()
        {
            // minValue stays zero, so the fill is product divided by capacity. With 30 of 120
            // stored and 8 segments, 0.25 lights floor(2) = 2 segments.
            Bar.maxValue = table.GetCurWareHouseMax(wsid);
            Bar.value    = playerData.WS_Product.Get(wsid);
            Bar.RefreshBarByHugeNum();
        }

        private bool CheckId(int _wsid)
        {
            return wsid == _wsid;
        }
    }
}
