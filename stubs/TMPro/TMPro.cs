// Stand-in for TextMeshPro (TMPro): TMP_Text and its UI/3D text components, TMP_Dropdown,
// TMP_InputField and TMP_FontAsset. They keep the values the game sets and reads back; setting
// TMP_Dropdown.value or TMP_InputField.text to a new value fires onValueChanged as in TextMeshPro. Prefab JSON sets m_text
// and the dropdown's m_Options ([{"m_Text": ..}]).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get => m_text; set => m_text = value; }
        public float fontSize { get; set; } = 36;
        public float alpha
        {
            get => color.a;
            set { Color c = color; c.a = value; color = c; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        [System.Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }

        public DropdownEvent onValueChanged { get; } = new DropdownEvent();
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
        public void AddOptions(List<string> texts) { foreach (var t in texts) options.Add(new OptionData(t)); }

        int m_Value;
        public int value
        {
            get => m_Value;
            set
            {
                // This setter stores any index as given, unlike TextMeshPro's dropdown, which does
                // nothing when there are no options and clamps the value to the option indexes
                // before it fires onValueChanged.
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        string m_Text = "";
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
