/*
 * Component deriving from MonoBase that adds no fields or behaviour.
 */
using DORLABEX.Math;
using UnityEngine;

namespace FishIdle
{
    public class WSModelRefs : MonoBase
    {
    }
}
