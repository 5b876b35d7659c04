// Stand-in for Unity's events and UI controls, TextMeshPro's text and the UI Extensions pager, which
// can't be had here. They hold their values and raise their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Where the scene wires a control to a handler.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        public UnityEvent onValueChanged = new UnityEvent();
        float current;

        /// <summary>Clamped to minValue..maxValue; a change raises onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current)
                    return;
                current = clamped;
                onValueChanged.Invoke();
            }
        }

        public float normalizedValue
        {
            get { return (current - minValue) / (maxValue - minValue); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent onValueChanged = new UnityEvent();
        bool state;

        public bool isOn
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                state = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution;
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>A pager whose pages are its content's children. It starts on the first page when enabled.</summary>
    public class HorizontalScrollSnap : Behaviour
    {
        public Transform content;
        public UnityEvent pageChanged = new UnityEvent();

        public int CurrentPage { get; private set; }
        public int PageCount => content.childCount;

        public void NextScreen()
        {
            if (CurrentPage + 1 < PageCount)
            {
                CurrentPage++;
                pageChanged.Invoke();
            }
        }

        void OnEnable()
        {
            CurrentPage = 0;
            pageChanged.Invoke();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
