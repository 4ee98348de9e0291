// Stand-in for Unity's UI, event, EventSystem, SceneManager and Analytics modules: the members the
// game and the host call. Clicks and touches come from the host.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>Calls the listeners in the order they were added; a throwing one is logged.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) Engine.RunGuarded(() => call());
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) Engine.RunGuarded(() => call(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Slider : Selectable
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>Kept between minValue and maxValue; a change is reported to onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable { }

    public class Toggle : Selectable
    {
        bool on;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>The host sets it to the touched object before the touch is handled.</summary>
        public GameObject currentSelectedGameObject { get; set; }

        void OnEnable()
        {
            // current is never cleared or handed on when this object is disabled or destroyed;
            // Unity then moves it to another enabled EventSystem, or to null.
            current = this;
        }
    }

    public class BaseEventData { }

    public enum EventTriggerType { PointerDown }

    /// <summary>Scene-wired callbacks for pointer events on its object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene };
        public static void LoadScene(int sceneBuildIndex) => Engine.QueueLoad(sceneBuildIndex, true).steps = 45;
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.QueueLoad(sceneBuildIndex, true);
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        /// <summary>Records and prints the event.</summary>
        public static void LevelStart(string levelName, IDictionary<string, object> eventData)
        {
            // Nothing is sent to any service; only a line is printed. A null eventData throws
            // here, while Unity's LevelStart takes eventData as an optional argument.
            Engine.Print("Analytics: level_start " + levelName + " (" + eventData.Count + " parameters)");
        }
    }
}
