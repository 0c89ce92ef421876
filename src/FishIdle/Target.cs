/*
 * Adds each enabled Target to the static targets list and removes it when disabled. Detection's
 * scans therefore see only currently enabled targets, each tagged with a TargetType.
 */
using System.Collections.Generic;
using UnityEngine;
using TargetType = FishIdle.CinemachineCtr.TargetType;

namespace FishIdle
{
    public class Target : MonoBehaviour
    {
        [Header("目标类型")] public TargetType type;

        /// <summary>
        /// Static, so it is shared by every instance; this class never clears it beyond OnDisable.
        /// </summary>
        public static List<Target> targets = new List<Target>();

        private void OnEnable()
        {
            targets.Add(this);
        }

        private void OnDisable()
        {
            targets.Remove(this);
        }
    }
}
