/*
 * Shows the end-of-guide view with its close button hidden, then reveals the button three seconds
 * after each open.
 */
using FishIdle;
using UnityEngine;
using UnityEngine.UI;
using DORLABEX.View;
using DG.Tweening;

//reset by ResetMono_ByTool
namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIGuideEnd_V : ViewScriptBase
    {
        const string TAG = "UIGuideEnd_V";


        #region SerializeField/property refBT_Close
        [SerializeField] protected Button _refBT_Close;

        public  Button  refBT_Close { get { return _refBT_Close; } } 
        #endregion



        public override void ViewWillOpen()
        {
            //UI状态初始化
            refBT_Close.gameObject.SetActive(false);
            // DOTween's ignoreTimeScale is true here, so the three seconds pass in real time even
            // while Time.timeScale is 0. Unity's overloaded null check also treats a destroyed
            // object as null, so the callback does nothing once the view is destroyed.
            DOVirtual.DelayedCall(3f, () =>
            {
              
                if (null != gameObject)
                {
                    refBT_Close.gameObject.SetActive(true);
                }
            }, true);
        }
    }
}
