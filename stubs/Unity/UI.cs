// A plain stand-in for Unity's UI and TextMeshPro packages, not the packages: the values the
// scripts read and the events that a click or a new value fires.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action listener) => listeners.Add(listener);
        public void Invoke() => Array.ForEach(listeners.ToArray(), l => l());
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> listener) => listeners.Add(listener);
        public void Invoke(T value) => Array.ForEach(listeners.ToArray(), l => l(value));

        // A new value is stored and fires the event; the same value does nothing.
        internal void Change(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            Invoke(value);
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool is_on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => is_on;
            set => onValueChanged.Change(ref is_on, value);
        }
    }

    public class Slider : Behaviour
    {
        float slider_value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => slider_value;
            set => onValueChanged.Change(ref slider_value, value);
        }
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
