// Stand-in for the game engine: GameObject, a named, activatable holder of components in a transform hierarchy.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal SceneData m_Scene; // meaningful on root objects; children belong to their root's scene

        public GameObject(string name) {
            this.name = name;
            m_Scene = SceneManager.creatingScene ?? SceneManager.activeScene;
            m_Transform = new Transform();
            Attach(m_Transform);
            Engine.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) {
            foreach (Type t in components) AddComponent(t);
        }

        internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); Engine.components.Add(c); }

        public Transform transform => m_Transform;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag below just compares strings, unlike
        /// Unity, which reports an error for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public Scene scene => new Scene(m_Transform.root.gameObject.m_Scene);

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (type == typeof(RectTransform)) return m_Transform as RectTransform ?? Engine.MakeRectTransform(this);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null) {
                Debug.LogError("Can't add component '" + type.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.FillDefaults(c, 0); // the serializer's defaults come before Awake
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => m_Components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        // This object and its descendants, depth first; inactive ones only when asked.
        public T GetComponentInChildren<T>() {
            List<Component> l = Engine.InChildren(this, typeof(T), false, true);
            return l.Count > 0 ? (T)(object)l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Engine.InChildren(this, typeof(T), includeInactive, false).ConvertAll(c => (T)(object)c).ToArray();
        // This object and its ancestors, active ones only.
        public T GetComponentInParent<T>() {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T c) return c;
            return default;
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        // To every component of an active object that has the method (private ones too).
        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_Components.ToArray())
                    if (!c.m_Destroyed && Engine.FindMethod(c.GetType(), methodName, -1) is { } m) {
                        received = true;
                        Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
