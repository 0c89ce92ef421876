/*
 * Keeps a UI RectTransform over a world-space target each frame. The target is projected through
 * the main camera to screen space, then into the parent rect through the camera on the object
 * tagged UICamera.
 */
using UnityEngine;

namespace FishIdle
{
    public class UITargetObj : MonoBehaviour
    {
        public Transform target;

        public bool activeOnStart;

        Camera mainCamera;
        Camera uiCamera;

        RectTransform container;
        RectTransform rect;

        private bool isInited;
        private void Awake()
        {
            // Inited runs once and is also called from Update, so its SetActive(activeOnStart)
            // applies only on the first call.
            Inited();
        }

        private void Inited()
        {
            if (isInited)
            {
                return;
            }
            isInited = true;
            mainCamera = Camera.main;
            GameObject uiCameraObj = GameObject.FindGameObjectWithTag("UICamera");
            if (null != uiCameraObj)
            {
                uiCamera = uiCameraObj.GetComponent<Camera>();
            }
            this.gameObject.SetActive(activeOnStart);
            rect = this.transform as RectTransform;
            container = this.transform.parent as RectTransform;
        }

        public void Update()
        {
            Inited();
            if (null == target) return;
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(mainCamera, target.position);
            Vector2 uiPosition;
            // If no UICamera-tagged object exists, uiCamera stays null, which RectTransformUtility
            // treats as a screen-space overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(container, screenPoint, uiCamera, out uiPosition);
            // The position is written only when it changed; the z component is set to zero.
            if(uiPosition != rect.anchoredPosition)
                rect.anchoredPosition3D = uiPosition;
        }
    }
}
