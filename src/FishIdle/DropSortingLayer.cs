/*
 * Each time the object is enabled, sets the sorting layer of its Canvas to the name of the chosen
 * SLayers value.
 */
using DG.DemiLib;
using UnityEngine;

namespace FishIdle
{
    public class DropSortingLayer : MonoBehaviour
    {
        public SLayers SLayerName = SLayers.UILayers_Pop;

        private void OnEnable()
        {
            // The enum member's name is used as the sorting layer name exactly as written.
            this.transform.GetComponent<Canvas>().sortingLayerName = SLayerName.ToString();
        }
    }
}
