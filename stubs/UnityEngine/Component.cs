// Stand-in for the game engine: Component, Behaviour and MonoBehaviour (scripts), with coroutines and Invoke.
using System.Collections;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Started, m_EnabledState; // Awake called; Start called; OnEnable called without OnDisable yet

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

    }

    public class Behaviour : Component {
        internal bool m_Enabled = true;
        public bool enabled {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (!m_Destroyed) Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        // Runs at once up to the first yield; the engine refuses on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) {
            var m = Engine.FindMethod(GetType(), methodName, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        // Runs even while the behaviour is disabled or its object inactive, as in the engine.
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Engine.time + time });
    }
}
