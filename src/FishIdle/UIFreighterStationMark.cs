using System.Collections.Generic;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.UI;
using DL.UnityExtensions;
using DORLABEX.Util;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace FishIdle
{
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class UIFreighterStationMark : MonoBehaviour
    {
        TextMeshProUGUI textLoaded;
        TextMeshProUGUI textCapacity;

        private bool _awaken;

        public Transform TargetBuilding;

        public PanelConf.IconOffsetConf.OffsetConf offset;

        RectTransform Container;
        RectTransform rectTransform;

        CanvasGroup canvasGroup;

        private bool canFollow;

        // 货船建筑图标可见性
        bool isVisible;
        // 船是否在装货区（也就是泊位）
        bool shipInPosition
        {
            get
            {
                bool shipInPosition = false;
                BoatMoveBehaviour bot = BoatMoveBehaviour.current;
                if (null == bot)
                {
                    shipInPosition = false;
                }
                else
                {
                    shipInPosition = (default(BoatMoveBehaviour.GPSLoc) != bot.currLoc)
                        && (
                            (BoatMoveBehaviour.ShipState.WaitToLoad == bot.currState)
                            || (BoatMoveBehaviour.ShipState.Loading == bot.currState)
                        );
                }
                return shipInPosition;
            }
        }

        float miniScale = 0.4f;
        private void Show()
        {
            canvasGroup.DOKill();
            transform.DOKill();

            float d = 1.2f;
            canFollow = true;
            this.gameObject.SetActive(true);
            canvasGroup.DOFade(1f, d * 0.5f);
            transform.DOScaleX(1f, d * 0.8f).SetEase(Ease.OutElastic);
            transform.DOScaleY(1f, d).SetEase(Ease.OutElastic);
        }
        private void Hide()
        {
            canvasGroup.DOKill();
            transform.DOKill();

            float d = 0.5f;
            canvasGroup.DOFade(0f, d).SetEase(Ease.OutExpo);
            transform.DOScale(miniScale, d).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                canFollow = false;
                this.gameObject.SetActive(false);
            });
        }

        private void OnObjectVisible(Building_Type type)
        {
            if (Building_Type.Freighter != type)
            {
                return;
            }
            isVisible = true;
            if (isVisible && shipInPosition)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        private void OnObjectInvisible(Building_Type type)
        {
            if (Building_Type.Freighter != type)
            {
                return;
            }
            isVisible = false;
            Hide();
        }

        private void ApplayTarget()
        {
            if (null != TargetBuilding)
            {
                return;
            }
            
            TargetBuilding = BuildingIconTrigger.GetMyIconTrans(Building_Type.Freighter);
#if UNITY_EDITOR
            if (Application.isPlaying)
#endif
            {
                if (string.Equals("MainScene", gameObject.scene.name))
                {
                    offset = MBSingleton<DataManager>.Instance.panelConf.iconOffsetConf.GetConf(Building_Type.Freighter);
                }
            }
        }

        private void InitShipListener()
        {
            BoatMoveBehaviour.stateChange.Add(OnShipChangeState, 1000, false);
            BoatMoveBehaviour.loadedAmountChange.Add(OnShipChangeLoadAmount, 1000, false);
            BoatMoveBehaviour.locationChange.Add(OnShipChangeLocation, 1000, false);
            BoatMoveBehaviour.loadCapacityChange.Add(OnShipChangeCapacity, 1000, false);
        }
        private void RemoveShipListener()
        {
            BoatMoveBehaviour.stateChange.Remove(OnShipChangeState);
            BoatMoveBehaviour.loadedAmountChange.Remove(OnShipChangeLoadAmount);
            BoatMoveBehaviour.loadCapacityChange.Remove(OnShipChangeCapacity);
            BoatMoveBehaviour.locationChange.Remove(OnShipChangeLocation);
        }
        private void OnShipChangeLocation(BoatMoveBehaviour.GPSLoc newLoc)
        {
            if (isVisible && shipInPosition)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        private void OnShipChangeState(BoatMoveBehaviour.ShipState newState)
        {
            if (isVisible && shipInPosition)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        private void OnShipChangeCapacity(DORLABEX.Math.HugeNum capacity)
        {
            textCapacity.text = "" + capacity;
        }
        private void OnShipChangeLoadAmount(DORLABEX.Math.HugeNum value)
        {
            textLoaded.text = "" + value;
        }

        void Awake()
        {
            textLoaded = this.GetChildComponent<TextMeshProUGUI>("Num/LabelCurrentLog");
            textCapacity = this.GetChildComponent<TextMeshProUGUI>("Num/LabelMaxLog");
            transform.localScale = Vector3.one * miniScale;
            canvasGroup = GetComponent<CanvasGroup>();
            Container = transform.parent.GetComponent<RectTransform>();
            rectTransform = GetComponent<RectTransform>();
            GlobalEvent.BuildingIconVisible.Add(OnObjectVisible, 1000, false);
            GlobalEvent.BuildingIconInVisible.Add(OnObjectInvisible, 1000, false);
        }

        void Start()
        {
            _awaken = true;
            gameObject.SetActive((isVisible && shipInPosition));
            ApplayTarget();
            BoatMoveBehaviour bot = BoatMoveBehaviour.current;
            if (null != bot)
            {
                textLoaded.text = bot._loadedAmount.ToString();
                textCapacity.text = bot._loadCapacity.ToString();
            }

            if (null == TargetBuilding)
            {
                Invoke(nameof(ApplayTarget), 0.5f);
                Invoke(nameof(ApplayTarget), 1f);
            }

            InitShipListener();
        }

        void Update()
        {
            if (!canFollow)
            {
                return;
            }
            rectTransform.anchoredPosition3D = DLUtils.ConvertWorldPosToUICameraPos(TargetBuilding, Container) + new Vector2(offset.x, offset.y);
        }

        private void OnEnable()
        {
            if (!_awaken)
            {
                return;
            }
            InitShipListener();
        }

        private void OnDisable()
        {
        }

        void OnDestroy()
        {
            canvasGroup.DOKill();
            transform.DOKill();
            GlobalEvent.BuildingIconVisible.Remove(OnObjectVisible);
            GlobalEvent.BuildingIconInVisible.Remove(OnObjectInvisible);
            RemoveShipListener();
        }
    }
}
