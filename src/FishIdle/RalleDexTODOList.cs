using System;
using System.Collections.Generic;
using UnityEngine;
namespace FishIdle
{
    [CreateAssetMenu(fileName = "RalleDexTODOList", menuName = "RalleDexTODOList")]
    public class RalleDexTODOList : ScriptableObject
    {
        /// <summary>
        /// Single serialized board holding the to-do, doing and done lists plus free text.
        /// </summary>
        public TODOItem todoItem;

    }

    [Serializable]
    public class TODOItem
    {
        public List<string> TODO;
        public List<string> Doing;
        public List<string> Done;
        public string TextPanel;

    }
}
