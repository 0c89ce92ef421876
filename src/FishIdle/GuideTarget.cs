/*
 * Marks scene objects as targets for a guide step, tagged by an info string such as "aim". Each
 * instance adds itself to a shared static list on Awake and hides itself, and removes itself on
 * destroy. The static lookups search that list by step, or by step and info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FishIdle
{
    public class GuideTarget: MonoBehaviour
    {
        public GD_Step Step = GD_Step.S1_Input;
        public string mInfo = "aim";

        /// <summary>
        /// Shared by all instances and all scenes. It holds each target whose Awake has run and
        /// that has not yet been destroyed.
        /// </summary>
        public static List<GuideTarget> guideObjs =new List<GuideTarget>();

        /// <summary>
        /// Returns a new list of every registered target for the step, in registration order. The
        /// list is empty when there is no match.
        /// </summary>
        public static List<GuideTarget> GetByGDSteps(GD_Step s)
        {
            List<GuideTarget> objs = new List<GuideTarget>();

            for (int i = 0; i < guideObjs.Count; i++)
            {
                var o =guideObjs[i];
                if (o.Step == s)
                {
                    objs.Add(o);
                }
            }

            return objs;

        }
        
        /// <summary>
        /// Returns the first registered target that matches both the step and the info string
        /// exactly, or null.
        /// </summary>
        public static GuideTarget GetByGDStepMStep(GD_Step s, string mStep)
        {
            for (int i = 0; i < guideObjs.Count; i++)
            {
                var o = guideObjs[i];
                if (o.Step == s && string.Equals(o.mInfo, mStep))
                {
                    return o;
                }
            }

            return null;
        }

        private void Awake()
        {
            guideObjs.Add(this);
            // The object hides itself right after registering, so targets start hidden until the
            // guide enables them. Unity runs Awake only once an object is first active, so a
            // target that starts inactive registers only when it is first activated.
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            guideObjs.Remove(this);
        }
    }
}
