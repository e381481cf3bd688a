// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the widgets keep
// what the game sets; clicks and typing come from the start program's commands.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        /// <summary>
        /// The end-of-edit action takes no argument, unlike Unity's onEndEdit, which passes the
        /// edited text.
        /// </summary>
        public string text = "";
        // What the scene wires to the end of an edit.
        public Action onEndEdit;
    }

    public class Toggle : Selectable
    {
        bool on;
        // What the scene wires to the toggle; as in Unity, it runs whenever isOn changes.
        public Action<bool> onValueChanged;
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (onValueChanged != null) onValueChanged(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool vertical = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return Engine.FindLive<EventSystem>(); } }

        // No UI raycasts here: the pointer is never over a UI object.
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
