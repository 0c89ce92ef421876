/*
 * A secret tap sequence is spread over several instances of this button. Each press is checked
 * against the pattern 1,2,1,1,2,1 at the shared static position curIndex. Finishing the pattern
 * emits ShowCheatDoor(false), and a wrong press or the DelayClear timer sets the position back to
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using FishIdle.Game;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FishIdle
{
    /// <summary>
    /// 左下角那个作弊按钮控制
    /// </summary>
    [ExecuteInEditMode]
    public class CheatBtn : MonoBase, IPointerClickHandler
    {
        public int btnId = 1;
        /// <summary>
        /// Static, so every instance advances the same position. It stays in 0..5 because reaching
        /// 6 immediately resets it.
        /// </summary>
        public static int curIndex;//总的顺序
        int[] firstPW = { 1, 2, 1, 1, 2, 1 };
        public static Coroutine DelayClearCoroutine;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Example: pressing ids 1, 2, 1, 1, 2, 1 in order raises curIndex to 6, which resets
            // it and emits the event.
            if (firstPW[curIndex] == btnId)
            {
                //如果第一次按，就开始计时
                if(null == DelayClearCoroutine)
                {
                    DelayClearCoroutine = StartCoroutine(DelayClear());
                }
                curIndex++;
                if (curIndex >= firstPW.Length)
                {
                    ResetCheat();
                    GlobalEvent.ShowCheatDoor.Emit(false);
                }
                return;
            }
            else
            {
                if (null != DelayClearCoroutine)
                {
                    StopCoroutine(DelayClearCoroutine);
                    DelayClearCoroutine = null;
                }
                ResetCheat();
            }
        }

        /// <summary>
        /// Skips one frame, then waits five seconds. Clearing the shared handle before the reset
        /// lets the next correct press open a new window.
        /// </summary>
        IEnumerator DelayClear()
        {
            yield return null;
            yield return new WaitForSeconds(5);
            DelayClearCoroutine = null;
            ResetCheat();
        }

        void ResetCheat()
        {
            curIndex = 0;
        }
        void Start()
        {

        }

        /// <summary>
        /// Does nothing if a CCDockButton is already current. Otherwise it instantiates the
        /// Resources prefab under the root canvas of this button.
        /// </summary>
        void ShowQuickCheatButton()
        {
            var go1 = CCDockButton.current;
            if (go1)
            {
                return;
            }
            var go = Resources.Load<GameObject>("WhoIsYourDaddy");
            if (go)
            {
                Instantiate(go,GameUtility.GetRootCanvas((RectTransform)transform).transform);
            }
        }
    }
}
