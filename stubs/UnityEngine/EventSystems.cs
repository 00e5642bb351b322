// Stand-in for the game engine: the event system (current system, selection, pointer over the interface).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // The most recently enabled event system; setting it makes that one current (null forgets them all).
        public static EventSystem current {
            get {
                for (int i = enabledSystems.Count - 1; i >= 0; i--) if (enabledSystems[i] != null) return enabledSystems[i];
                return null;
            }
            set {
                if (value == null) { enabledSystems.Clear(); return; }
                enabledSystems.Remove(value);
                enabledSystems.Add(value);
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        // True when the pointer (the first touch, else the mouse) is over an active raycast-target graphic or a button on a canvas.
        public bool IsPointerOverGameObject() {
            Vector2 p = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            foreach (Graphic g in FindObjectsOfType<Graphic>()) if (g.raycastTarget && IsUnder(g, p)) return true;
            foreach (Button b in FindObjectsOfType<Button>()) if (IsUnder(b, p)) return true;
            return false;
        }

        static bool IsUnder(Behaviour ui, Vector2 screenPoint) {
            if (!ui.isActiveAndEnabled || !(ui.transform is RectTransform rect)) return false;
            Canvas canvas = ui.GetComponentInParent<Canvas>();
            return canvas != null && canvas.isActiveAndEnabled
                && RectTransformUtility.RectangleContainsScreenPoint(rect, screenPoint, canvas.screenCamera);
        }

        void OnEnable() => current = this;
        void OnDisable() => enabledSystems.Remove(this);
    }
}
