/*
 * Mirrors the cargo ship's trip in the UI. It shows a status label per ship state and a ship icon
 * that faces and slides between its start position and a destination marker according to move
 * progress. It also spawns a cloned earnings popup on each sale. Start captures the start
 * position, applies the current ship's state and subscribes to three static events. OnEnable and
 * OnDisable resubscribe and unsubscribe only after Start has run, and OnDestroy reuses OnDisable.
 */
using DG.Tweening;
using DL;
using DORLABEX.Logging;
using DORLABEX.Math;
using DL.Pools;
using DL.Pools.Detail;
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    using TMPro;

    public class UICargoShipStatus : MonoBehaviour
    {
        [Header("状态文本")]
        public TextMeshProUGUI statusText;

        [Header("移动终点")]
        public RectTransform destination;
        public RectTransform trfShip;

        private Vector3 _startPosition;
        private BoatMoveBehaviour.ShipState _shipState;
        
        [SerializeField, Aka("加钱动画", "#ff0000")]
        private GameObject _earnAnim;

        private bool _awaken;

        public void PlayEarnAnim(HugeNum earned)
        {
            if (_earnAnim)
            {
                Transform t = _earnAnim.transform;
                // The template is cloned at its own pose under the same parent, so each sale gets
                // a separate popup.
                GameObject game = Instantiate(_earnAnim, t.position, t.rotation, t.parent);
                game.SetActive(true);
                TextMeshProUGUI text = game.GetComponentInChildren<TextMeshProUGUI>();
                if (text)
                {
                    text.text = "+" + earned;
                }
            }
        }

        private void OnCargoBoatSale(DORLABEX.Math.HugeNum value)
        {
            PlayEarnAnim(value);
        }
        
        private void OnMoveProgress(float pro)
        {
            SetPercent(pro);
        }
        
        private void OnShipState(BoatMoveBehaviour.ShipState state)
        {
            SetShipState(state);
        }

        /// <summary>
        /// f is travel progress. Delivering runs from start to destination and returning runs back.
        /// With start (0,0), destination (400,0) and f = 0.25, delivering gives (100,0) and
        /// returning gives (300,0). Other states ignore progress.
        /// </summary>
        private void SetPercent(float f)
        {
            Vector3 s = _startPosition;
            Vector3 d = destination.anchoredPosition3D;

            if (_shipState == BoatMoveBehaviour.ShipState.Returning)
            {
                Vector3 p = d + (s - d) * f;
                trfShip.anchoredPosition = p;
            }
            else if (_shipState == BoatMoveBehaviour.ShipState.Delivering)
            {
                Vector3 p = s + (d - s) * f;
                trfShip.anchoredPosition = p;
            }
        }
        
        /// <summary>
        /// Returning flips the icon by forcing a negative x scale and snaps it to the destination.
        /// Every other state restores a positive x scale and snaps it to the start.
        /// </summary>
        private void SetShipState(BoatMoveBehaviour.ShipState state)
        {
            switch (state)
            {
                case BoatMoveBehaviour.ShipState.Returning:
                    statusText.text = "正在返回 ...";
                    var t0 = trfShip.localScale;
                    t0.x = -Mathf.Abs(t0.x);
                    trfShip.localScale = t0;
                    trfShip.anchoredPosition = destination.anchoredPosition;
                    break;
                case BoatMoveBehaviour.ShipState.WaitToLoad:
                    statusText.text = "等待装货 ...";
                    var t1 = trfShip.localScale;
                    t1.x = Mathf.Abs(t1.x);
                    trfShip.localScale = t1;
                    trfShip.anchoredPosition = _startPosition;
                    break;
                case BoatMoveBehaviour.ShipState.Delivering:
                    statusText.text = "配送中 ...";
                    var t2 = trfShip.localScale;
                    t2.x = Mathf.Abs(t2.x);
                    trfShip.localScale = t2;
                    trfShip.anchoredPosition = _startPosition;
                    break;
                case BoatMoveBehaviour.ShipState.Loading:
                    statusText.text = "正在装货 ...";
                    var t3 = trfShip.localScale;
                    t3.x = Mathf.Abs(t3.x);
                    trfShip.localScale = t3;
                    trfShip.anchoredPosition = _startPosition;
                    break;
            }
            // The state is stored last, so the next SetPercent call interpolates in the new
            // direction.
            _shipState = state;
        }

        void Start()
        {
            _awaken = true;
            // The destination marker only supplies a position, so it is hidden.
            destination.gameObject.SetActive(false);
            // Captured before SetShipState, which snaps the icon to this position.
            _startPosition = trfShip.anchoredPosition3D;
            
            BoatMoveBehaviour cur = BoatMoveBehaviour.current;
            // An existing ship's state is applied right away, so the display matches without
            // waiting for a state event.
            if (cur)
            {
                SetShipState(cur.currState);
            }
            // Start subscribes itself because OnEnable runs before Start and returns early while
            // _awaken is false.
            BoatMoveBehaviour.moveProgressChange.Add(OnMoveProgress, 1000, false);
            BoatMoveBehaviour.stateChange.Add(OnShipState, 1000, false);

            GlobalEvent.onCargoBoatSaleComplete.Add(this.OnCargoBoatSale, 1000, false);
        }

        void OnDestroy()
        {
            if (!_awaken)
            {
                return;
            }
            OnDisable();
        }

        private void OnEnable()
        {
            if (!_awaken)
            {
                return;
            }
            BoatMoveBehaviour.moveProgressChange.Add(OnMoveProgress, 1000, false);
            BoatMoveBehaviour.stateChange.Add(OnShipState, 1000, false);
            GlobalEvent.onCargoBoatSaleComplete.Add(this.OnCargoBoatSale, 1000, false);
        }

        private void OnDisable()
        {
            if (!_awaken)
            {
                return;
            }
            BoatMoveBehaviour.moveProgressChange.Remove(OnMoveProgress);
            BoatMoveBehaviour.stateChange.Remove(OnShipState);
            GlobalEvent.onCargoBoatSaleComplete.Remove(this.OnCargoBoatSale);
        }
    }
}
