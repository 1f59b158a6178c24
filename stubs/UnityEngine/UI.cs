// Stand-in for Unity's UI and events: Text, Image, Button and Toggle hold what a screen would show;
// Click is the host's pointer click, which reaches only an active, enabled, interactable control.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Whether a pointer click reaches this control now.</summary>
        protected bool Clickable { get { return interactable && enabled && gameObject.activeInHierarchy; } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>Host side: a click; returns whether it reached the button.</summary>
        public bool Click()
        {
            if (!Clickable) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }

        /// <summary>Host side: a click flips the toggle; returns whether it reached it.</summary>
        public bool Click()
        {
            if (!Clickable) return false;
            isOn = !isOn;
            return true;
        }
    }
}
