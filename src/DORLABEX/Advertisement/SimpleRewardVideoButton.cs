using DORLABEX.EventDispacher;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.Advertisement
{
    /// <summary>
    /// A Button that plays the rewarded video named videoName when clicked and then emits
    /// onRewardVideoClosed(reward, argShow, argLoad). The Button is added if the object has none.
    /// </summary>
    public class SimpleRewardVideoButton : MonoBehaviour
    {
        public string videoName;
        public LazySignal<bool, ArgShowAd, ArgLoadAd> onRewardVideoClosed;

        public static LazySignal<SimpleRewardVideoButton> onRewardVideoExposed;
        public static LazySignal<SimpleRewardVideoButton> onRewardVideoButtonClick;

        Button _button;

        void Awake()
        {
            _button = GetComponent<Button>();
            if (!_button)
                _button = gameObject.AddComponent<Button>();
            _button.onClick.AddListener(OnClick);
        }

        void OnEnable()
        {
            onRewardVideoExposed.Emit(this);
        }

        void OnDestroy()
        {
            if (_button)
                _button.onClick.RemoveListener(OnClick);
        }

        public void OnClick()
        {
            onRewardVideoButtonClick.Emit(this);
            AdService.current.ShowRewardVideo(videoName, OnVideoClosed);
        }

        void OnVideoClosed(bool reward, ArgShowAd argShow, ArgLoadAd argLoad)
        {
            onRewardVideoClosed.Emit(reward, argShow, argLoad);
        }
    }
}
