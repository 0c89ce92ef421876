using UnityEngine;

namespace DORLABEX.Cheating
{
    /// <summary>
    /// The font size of the console's dropdown items; each dropdown takes the value current when
    /// it is built.
    /// </summary>
    public class CCAdjustDropdownTextSize : MonoBehaviour
    {
        public static int fontSize = 24;
    }
}
