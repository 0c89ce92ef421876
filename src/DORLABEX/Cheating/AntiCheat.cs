/*
 * Lists the kinds of value that can be tagged, from strings and numbers to colours, vectors, dates
 * and raw objects. Also declares a generic callback that receives a value's new contents when it
 * changes.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using DORLABEX.Util;
using DORLABEX.Math.Extension;

namespace DORLABEX.Cheating
{
    public enum CCValueType
    {
        vtNone = 0,
        vtStr = 1,
        vtInt32 = 2,
        vtInt64 = 3,
        vtUint64 = 4,
        vtBoolean = 5,
        vtFloat = 6,
        vtColor = 7,
        vtVec3 = 8,
        vtDateTime = 9,
        vtDecimal = 10,
        vtRawObject = 11
    }

    public delegate void OnValueChange<T>(T newValue);
}
