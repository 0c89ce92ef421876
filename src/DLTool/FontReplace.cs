/*
 * Editor-creatable asset pairing a replacement TextMeshPro font with a list of UI GameObjects.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DLTool
{
    [CreateAssetMenu(fileName = "字体替换", menuName = "字体替换", order = 0)]
    public class FontReplace : ScriptableObject
    {
        public TMP_FontAsset newFont;
        public List<GameObject> uis;
    }
}
