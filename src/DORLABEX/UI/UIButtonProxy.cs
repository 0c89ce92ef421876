/*
 * Clicks are relayed only between OnEnable and OnDisable. Both pass the same method, so each
 * enable adds one listener and each disable removes it again; repeated toggling never stacks
 * listeners.
 */
using DORLABEX.EventDispacher;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// Turns its Button's clicks into the onClick signal, while this component is enabled.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class UIButtonProxy : MonoBehaviour
    {
        public LazySignal onClick;

        private Button _button;

        public Button button
        {
            get
            {
                // The Button is looked up once on first read and cached. RequireComponent keeps a
                // Button on this object, so the lookup finds one.
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }

        private void OnEnable()
        {
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable()
        {
            button.onClick.RemoveListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            onClick.Emit();
        }
    }
}
