// Stand-in for the game engine: Canvas and the UnityEngine.UI components, as bookkeeping (nothing is drawn).
// A canvas in ScreenSpaceOverlay mode or without worldCamera is in screen pixels; otherwise it goes through worldCamera
// (a ScreenSpaceCamera root canvas is placed in front of that camera).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour {
        RenderMode m_RenderMode;
        Camera m_WorldCamera;
        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; Place(); } }
        public Camera worldCamera { get => m_WorldCamera; set { m_WorldCamera = value; Place(); } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Canvas rootCanvas {
            get {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent) {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        // The camera that maps this canvas to the screen; null: the canvas is in screen pixels.
        internal Camera screenCamera {
            get {
                Canvas root = rootCanvas;
                return root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
            }
        }

        public static void ForceUpdateCanvases() { } // layout is never deferred here

        // A root canvas in ScreenSpaceCamera mode is kept in front of its camera (as it is enabled or set, and each
        // frame before rendering): a canvas pixel a screen pixel, its rect the screen, centred on the camera's view.
        internal void Place() {
            Camera cam = m_WorldCamera;
            if (m_RenderMode != RenderMode.ScreenSpaceCamera || cam == null || rootCanvas != this || transform is not RectTransform rt) return;
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.rotation * Vector3.forward * 100f; // the engine's default plane distance
            rt.localScale = Vector3.one * (2f * cam.orthographicSize / Screen.height);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
        void OnEnable() => Place();
    }
}

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }

        public virtual void SetNativeSize() {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic {
        public virtual string text { get; set; } = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click of the pointer on the button: onClick runs when the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData) {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}
