/*
 * Shows the rounded-up distance from this object to the LookAtXZ target as "M<n>" on world-space
 * text. It hides the info objects while the LandPos building icon is visible and restores them
 * when it goes invisible. A guide flag toggles containerForGuide at start and on every change.
 */
using DORLABEX.EventDispacher;

using FishIdle.Game;

using DL.UnityExtensions;
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;
using TMPro;

namespace FishIdle
{
    public class BoatInfoCtr : SysBase
    {
        public LookAtXZ lookAtXZ;
        private Transform homeTrans;
        public TextMeshPro disText;

        public List<GameObject> infos;
        public GameObject containerForGuide;

        /// <summary>
        /// -1 can never equal a ceiled distance, so the first Update always writes the text.
        /// </summary>
        private int _dis = -1;

        protected override void Awake()
        {

            base.Awake();
            // Awake reads lookAtXZ.target, so lookAtXZ must be assigned before this runs.
            homeTrans = lookAtXZ.target;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            GlobalEvent.BuildingIconVisible.Add(OnObjectVisible);
            GlobalEvent.BuildingIconInVisible.Add(OnObjectInvisible);

            guideManager.BoatInfoActive.OnValueChangedTrigger.Add(HandleGuide);


        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.BuildingIconVisible.Remove(OnObjectVisible);
            GlobalEvent.BuildingIconInVisible.Remove(OnObjectInvisible);

            guideManager.BoatInfoActive.OnValueChangedTrigger.Remove(HandleGuide);
        }

        void Start()
        {
            HandleGuide();
        }

        private void OnObjectVisible(Building_Type arg)
        {
            if (arg == Building_Type.LandPos)
            {
                SetActive(infos, false);
            }
        }

        private void OnObjectInvisible(Building_Type arg)
        {
            if (arg == Building_Type.LandPos)
            {
                // Refreshes the distance text before the infos reappear, so a stale value is never
                // shown.
                Update();
                SetActive(infos, true);
            }
        }

        void Update()
        {
            // CeilToInt turns 12.1 into 13. The text is rebuilt only when that integer changes.
            var m = Mathf.CeilToInt(Vector3.Distance(homeTrans.position, transform.position));
            if (m != _dis)
            {
                _dis = m;
                disText.text = $"M{m}";
            }
        }

        private void HandleGuide()
        {
            var active = guideManager.BoatInfoActive.value;

            SetActive(containerForGuide, active);
        }
    }
}
