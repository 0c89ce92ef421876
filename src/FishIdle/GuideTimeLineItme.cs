/*
 * A serializable pair that ties one guide step to the timeline object GuideTimeLineCtr toggles for
 * it.
 */
using System;
using UnityEngine;

namespace FishIdle
{
    [Serializable]
    public class GuideTimeLineItme
    {
        public GD_Step Step;
        public GameObject tl;
    }
}
