/*
 * Finds the nearest registered Target of a chosen type within a radius. Detecting scans the static
 * Target.targets list, which Target components fill while enabled, and compares squared distances
 * against the squared radius. It keeps the closest hit in detectTarget and leaves it null when
 * nothing qualifies. The gizmo helpers draw flattened spheres as disks to show the radius in the
 * editor.
 */
using System.Collections.Generic;
using UnityEngine;
using TargetType = FishIdle.CinemachineCtr.TargetType;
using UnityEngine.Serialization;
using UnityEngine.UIElements;

namespace FishIdle
{
    public class Detection : MonoBehaviour
    {
        [Header("调试模式")] public bool isDebug = false;

        public float detectDistance;
        public TargetType detectTargetType;
        /// <summary>
        /// Result of the last Detecting call; reset to null at the start of every scan.
        /// </summary>
        [HideInInspector] public Target detectTarget;

        //最小距离
        private float sqrMinDistance = Mathf.Infinity;
        /// <summary>
        /// Y scale put into the gizmo matrix so that a sphere is drawn as a thin disk.
        /// </summary>
        private const float GIZMO_DISK_THICKNESS = 0.01f;

        public void SetDetectDistance(float distance)
        {
            this.detectDistance = distance;
        }

        public void SetDetectTargetType(TargetType type)
        {
            this.detectTargetType = type;
        }

        //探测
        private float sqrDetectDistance;
        private float sqrRealDistance;

        public void Detecting()
        {
            detectTarget = null;
            sqrMinDistance = Mathf.Infinity;
            // Squaring once lets the loop compare sqrMagnitude without square roots. For example,
            // detectDistance 5 gives 25, so a target at offset (3,0,4), whose sqrMagnitude is 25,
            // is still accepted.
            sqrDetectDistance = detectDistance * detectDistance;

            List<Target> targets = Target.targets;
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i].type == detectTargetType)
                {
                    sqrRealDistance = (targets[i].transform.position - this.transform.position).sqrMagnitude;

                    // Only strictly greater distances are rejected, so a target exactly on the
                    // radius counts.
                    if (sqrRealDistance > sqrDetectDistance)
                    {
                        continue;
                    }

                    // Using >= keeps the first of several equally distant targets in list order.
                    if (sqrRealDistance >= sqrMinDistance)
                    {
                        continue;
                    }

                    sqrMinDistance = sqrRealDistance;
                    detectTarget = targets[i];
                }
            }
        }

        private void OnDrawGizmosSelected()
        {
            if (isDebug)
            {
                DrawWireDisk(this.transform.position, detectDistance, Color.green);
            }
        }

        public void DrawGizmoDisk(Transform t, float radius)
        {
            var cachedMat = Gizmos.matrix;
            Gizmos.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
            // Scales Y down in the transform's rotated frame, so the sphere drawn at the local
            // origin becomes a disk in the transform's local XZ plane. The matrix is restored
            // afterwards so that later gizmo draws are unaffected.
            Gizmos.matrix = Matrix4x4.TRS(t.position, t.rotation, new Vector3(1, GIZMO_DISK_THICKNESS, 1));
            Gizmos.DrawSphere(Vector3.zero, radius);
            Gizmos.matrix = cachedMat;
        }

        public void DrawWireDisk(Vector3 position, float radius, Color color)
        {
            Color defaultColor = Gizmos.color;
            Gizmos.color = color;

            Matrix4x4 cachedMat = Gizmos.matrix;
            // Unlike DrawGizmoDisk, this uses identity rotation, so the disk always lies flat in
            // world XZ. Both colour and matrix are put back afterwards.
            Gizmos.matrix = Matrix4x4.TRS(position, Quaternion.identity, new Vector3(1, GIZMO_DISK_THICKNESS, 1));

            Gizmos.DrawWireSphere(Vector3.zero, radius);

            Gizmos.matrix = cachedMat;
            Gizmos.color = defaultColor;
        }
    }
}
