/*
 * Mirrors two guide-manager values onto a Cinemachine setup: one shows or hides a child object,
 * the other fills a target group with transforms for the camera to frame. Awake binds the group
 * and the child, the AddEvent and RemoveEvent overrides subscribe to and unsubscribe from value
 * changes, and Start applies the current active state once.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace FishIdle
{
    public class GuideCameraCtr : SysBase
    {
        public CinemachineTargetGroup _group;
        public GameObject LookGroup;


        protected override void Awake()
        {
            base.Awake();
            Bind();
        }

        /// <summary>
        /// Takes the first CinemachineTargetGroup on this object or its children. When LookGroup is
        /// unassigned it falls back to child 0, so in that case this object needs at least one
        /// child.
        /// </summary>
        private void Bind()
        {
            _group = this.GetComponentInChildren<CinemachineTargetGroup>();
            if (null == LookGroup)
            {
                LookGroup = transform.GetChild(0).gameObject;
            }
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            guideManager.GuideCamera.OnValueChangedTrigger.Add(RefreshActive);
            guideManager.GuideCameraTargets.OnValueChangedTrigger.Add(RefreshTarget);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            guideManager.GuideCamera.OnValueChangedTrigger.Remove(RefreshActive);
            guideManager.GuideCameraTargets.OnValueChangedTrigger.Remove(RefreshTarget);
        }
        
        
        void Start()
        {
            RefreshActive();
        }

        void RefreshActive()
        {
            MonoBase.SetActive(LookGroup,guideManager.GuideCamera.value);
        }

        /// <summary>
        /// Each transform becomes a target with weight 1 and radius 3, and a null or empty array
        /// clears the group. Start does not call this, so targets are applied only after
        /// GuideCameraTargets changes.
        /// </summary>
        void RefreshTarget()
        {
            Transform[] tres = guideManager.GuideCameraTargets.value;
            if (null != tres && tres.Length != 0)
            {
                var targets = new CinemachineTargetGroup.Target[tres.Length];
                for (var i = 0; i < tres.Length; i++)
                {
                    targets[i] = new CinemachineTargetGroup.Target()
                    {
                        target = tres[i],
                        weight = 1,
                        radius = 3,
                    };
                    _group.m_Targets = targets;
                }
            }
            else
            {
                _group.m_Targets = new CinemachineTargetGroup.Target[] { };
            }

        }
    }
}
