/*
 * Holds references to a workshop product panel's icon, bar and formatted text fields, with no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class WSProductInfo : MonoBase
    {
        public Image icon;
        public Image bar;
        public I2FormatText nameAndLv;
        public I2FormatText cost;
        public I2FormatText outPut;
        public I2FormatText wareHouse;
    }
}
