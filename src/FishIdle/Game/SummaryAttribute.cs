/*
 * Declares an empty marker attribute allowed only on properties and fields.
 */
using System;

namespace FishIdle.Game
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SummaryAttribute : Attribute
    {
        
    }
}
