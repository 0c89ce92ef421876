using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.Cheating
{
    /// <summary>
    /// Builds the console's controls as child objects of the console, one CCView each, and keeps
    /// them in <see cref="views"/> in the order they were made.
    /// </summary>
    public class CCUIBuilder : MonoBehaviour
    {
        public readonly List<CCView> views = new List<CCView>();

        public CCView Button(string name, string title = null)
        {
            return Add("Button", name, title);
        }

        public CCView TitledToggle(string name, string title)
        {
            return Add("Toggle", name, title).SetValue(false);
        }

        /// <summary>
        /// A slider with a "Range" child and a "Status" child that holds a Text.
        /// </summary>
        public CCView SliderView(string name, string title)
        {
            var view = Add("Slider", name, title).SetValue(0f);
            new GameObject("Range").transform.SetParent(view.transform, false);
            var status = new GameObject("Status");
            status.transform.SetParent(view.transform, false);
            status.AddComponent<Text>();
            return view;
        }

        public CCView TextView(string name, string title)
        {
            return Add("Text", name, title).SetValue("");
        }

        public CCView MultlineText(string name, string text)
        {
            return Add("Text", name, name).SetValue(text);
        }

        /// <summary>
        /// Each option is shown as display(option, index), else as string.Format(format, option),
        /// else as its ToString(). The value is the chosen option itself.
        /// </summary>
        public CCView Dropdown<T>(string title, T[] options, Func<T, int, string> display = null, string format = null)
        {
            var view = Add("Dropdown", title, title);
            view.options = new object[options.Length];
            view.labels = new string[options.Length];
            for (int i = 0; i < options.Length; i++)
            {
                view.options[i] = options[i];
                view.labels[i] = display != null ? display(options[i], i)
                    : format != null ? string.Format(format, options[i]) : options[i].ToString();
            }
            view.fontSize = CCAdjustDropdownTextSize.fontSize;
            if (options.Length > 0)
                view.value = options[0];
            return view;
        }

        /// <summary>
        /// Moves the given views under one grid view.
        /// </summary>
        public CCView GridLayout(params CCView[] children)
        {
            var grid = Add("Grid", "Grid", "Grid");
            foreach (var child in children)
                child.transform.SetParent(grid.transform, false);
            return grid;
        }

        CCView Add(string kind, string name, string title)
        {
            title = title ?? name;
            var go = new GameObject(string.IsNullOrEmpty(title) ? kind : title);
            go.transform.SetParent(transform, false);
            var view = go.AddComponent<CCView>();
            view.kind = kind;
            view.viewName = name;
            view.title = title;
            views.Add(view);
            return view;
        }
    }

    /// <summary>
    /// One console control (Button, Toggle, Slider, Text, Dropdown or Grid) with its value and
    /// callbacks. Setting up (SetValue) does not call back; Click, Change, Select and Submit do,
    /// as a touch on the control would.
    /// </summary>
    public class CCView : MonoBehaviour
    {
        public string kind;
        public string viewName;
        public string title;
        public object value;
        public object[] options;
        public string[] labels;
        public int fontSize;
        public Color color = UnityEngine.Color.white;
        public float preferredHeight;
        public Vector2 cellSize;
        public float spacing;

        readonly List<Action> _clicks = new List<Action>();
        readonly List<Action<object>> _changes = new List<Action<object>>();
        readonly List<Action<object>> _submits = new List<Action<object>>();

        public CCView OnButtonClick(Action action)
        {
            _clicks.Add(action);
            return this;
        }

        public CCView OnValueChange<T>(OnValueChange<T> handler)
        {
            _changes.Add(v => handler((T)v));
            return this;
        }

        public CCView OnValueSubmit<T>(OnValueChange<T> handler)
        {
            _submits.Add(v => handler((T)v));
            return this;
        }

        public CCView SetValue<T>(T newValue)
        {
            value = newValue;
            return this;
        }

        public CCView FontSize(int size)
        {
            fontSize = size;
            return this;
        }

        public CCView Color(Color c)
        {
            color = c;
            return this;
        }

        public CCView PreferredHeight(float height)
        {
            preferredHeight = height;
            return this;
        }

        public CCView GridCellSize(Vector2 size)
        {
            cellSize = size;
            return this;
        }

        public CCView GridSpacing(float s)
        {
            spacing = s;
            return this;
        }

        /// <summary>
        /// Shows or hides the child of that name.
        /// </summary>
        public CCView SetActive(bool active, string childName)
        {
            var child = FindChild(transform, childName);
            if (child)
                child.gameObject.SetActive(active);
            return this;
        }

        /// <summary>
        /// path is a child's name; a leading '=' (exact name) is allowed.
        /// </summary>
        public CCView GetChildComponent<T>(out T component, string path) where T : Component
        {
            var child = FindChild(transform, path.TrimStart('='));
            component = child ? child.GetComponent<T>() : null;
            return this;
        }

        public void Click()
        {
            foreach (var action in _clicks.ToArray())
                action();
        }

        public void Change(object newValue)
        {
            value = newValue;
            foreach (var action in _changes.ToArray())
                action(newValue);
        }

        public void Select(int index)
        {
            Change(options[index]);
        }

        public void Submit(object newValue)
        {
            value = newValue;
            foreach (var action in _submits.ToArray())
                action(newValue);
        }

        static Transform FindChild(Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == childName)
                    return child;
                var found = FindChild(child, childName);
                if (found)
                    return found;
            }
            return null;
        }
    }
}
