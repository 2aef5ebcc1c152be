// A plain stand-in for the Unity engine's UI and event system, not the engine.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Toggle : Behaviour { public bool isOn; }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;
        public float value { get => current; set => current = Math.Max(minValue, Math.Min(maxValue, value)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Unity sets current when the EventSystem is enabled, not on construction.
        /// </summary>
        public EventSystem() { current = this; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
