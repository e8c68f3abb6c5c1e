// Stand-in for the Unity engine, not the engine: the UI components, UnityEvents, drag handlers and
// TextMeshPro text that the game's scripts use, as records; the host presses and drags for the user.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 _arg0);

    /// <summary>
    /// Its listeners stand for the calls wired in the inspector too: Instantiate copies them,
    /// pointed at the copies of objects inside the copied hierarchy.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase Copy(Dictionary<Object, Object> _map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate call in calls)
            {
                copy.calls.Add(call.Target is Object target && _map.TryGetValue(target, out Object mapped) ? Delegate.CreateDelegate(call.GetType(), mapped, call.Method) : call);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call)
        {
            calls.Add(_call);
        }

        public void RemoveListener(UnityAction _call)
        {
            calls.Remove(_call);
        }

        public void Invoke()
        {
            foreach (Delegate call in calls.ToArray())
            {
                ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call)
        {
            calls.Add(_call);
        }

        /// <summary>
        /// A call that takes no argument, as the inspector can wire one.
        /// </summary>
        public void AddListener(UnityAction _call)
        {
            calls.Add(_call);
        }

        public void Invoke(T0 _arg0)
        {
            foreach (Delegate call in calls.ToArray())
            {
                if (call is UnityAction<T0> action)
                {
                    action(_arg0);
                }
                else
                {
                    ((UnityAction)call)();
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public sealed class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public sealed class ButtonClickedEvent : UnityEvent
        {
        }
    }

    /// <summary>
    /// Setting isOn raises onValueChanged only when the value changes.
    /// </summary>
    public sealed class Toggle : Behaviour
    {
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public sealed class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public sealed class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public sealed class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData _eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData _eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData _eventData);
    }
}

namespace TMPro
{
    public sealed class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
