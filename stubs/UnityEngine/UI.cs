// Stand-in for Unity's UI (Text, Image, Button, Toggle, Slider, ScrollRect), UnityEvent and EventSystem: plain holders.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        static Font defaultFont;

        public string text { get; set; } = "";
        public Font font { get; set; } = defaultFont ?? (defaultFont = new Font("Arial"));
    }

    public class Image : MaskableGraphic
    {
        float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// This stub does nothing here, whereas Unity recalculates the layout under layoutRoot at
        /// once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Invoke calls each listener; an exception from one is caught and reported (EngineHost.Exceptions), the rest still run.
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                Engine.depth++;
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
                finally
                {
                    Engine.depth--;
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    // current is a default instance that exists without a scene object; RaycastAll finds nothing.
    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;

        public static EventSystem current
        {
            get { return _current ?? (_current = new EventSystem()); }
            set { _current = value; }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }

        /// <summary>
        /// The event system argument is ignored here; Unity keeps it on the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
