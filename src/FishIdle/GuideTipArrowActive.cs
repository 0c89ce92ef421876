/*
 * Declares a component type derived from MonoBase that adds no fields or methods of its own.
 */
using DL.Entity;
using DORLABEX.EventDispacher;
using DORLABEX.UI.Tween;
using DORLABEX.Util;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace FishIdle
{
    public class GuideTipArrowActive:MonoBase
    {
    }
}
