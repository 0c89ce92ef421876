/*
 * Runs a UI button that slides to the right edge of its parent on Start and emits
 * GlobalEvent.ShowCheatDoor with true when clicked. It destroys itself if the pointer is held down
 * on it for 1.8 real seconds. Pressing schedules the destroy coroutine; releasing, leaving the
 * button or disabling the object cancels it. The static current points at the most recently
 * awakened instance until that instance is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using DL.UnityExtensions;
using FishIdle;

public class CCDockButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    private static CCDockButton _current;
    public static CCDockButton current { get { return _current; }}

    public static void DestroyCurrent()
    {
        if (_current)
        {
            Destroy(_current.gameObject);
            _current = null;
        }
    }
    
    private Coroutine _delayedDestroy;

    void Awake()
    {
        _current = this;
    }

    void OnDisable()
    {
        StopDelayedDestroy();
    }

    void Start()
    {
        var rt = (RectTransform) transform;
        rt.anchoredPosition = Vector2.zero;
        var parentRT = (RectTransform) rt.parent.transform;
        
        
        // The target x is half the parent width minus half the button width minus an 8 unit
        // margin. For a 1080 wide parent and a 100 wide button that gives 540 - 50 - 8 = 482. The
        // 1 second elastic tween waits 1.8 seconds before it starts.
        gameObject.GetOrAddComponent<AutokillDOTweens>().Track(
            rt.DOAnchorPosX(parentRT.sizeDelta.x / 2 - rt.sizeDelta.x / 2 - 8, 1).SetEase(Ease.InOutElastic).SetDelay(1.8f));
    }

    void OnDestroy()
    {
        if (_current == this) {
            _current = null;
        }
    }

    void DestroySelf(float delayTime)
    {
        StopDelayedDestroy();
        _delayedDestroy = StartCoroutine(DelayedDestroy(delayTime));
    }

    void StopDelayedDestroy()
    {
        if (null != _delayedDestroy)
        {
            StopCoroutine(_delayedDestroy);
            _delayedDestroy = null;
        }
    }
     
    IEnumerator DelayedDestroy(float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        _delayedDestroy = null;
        Destroy(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        DestroySelf(1.8f);
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        StopDelayedDestroy();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        StopDelayedDestroy();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalEvent.ShowCheatDoor.Emit(true);
    }
}
