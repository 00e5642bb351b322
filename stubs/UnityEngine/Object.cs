// Stand-in for the game engine: the base of every engine object (naming, destroy, instantiate, find).
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool m_Destroyed;
        string m_Name = "";

        public string name {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value ?? ""; }
        }

        // A destroyed object compares equal to null and is false as a bool, as in the engine.
        public static implicit operator bool(Object o) => o is not null && !o.m_Destroyed;
        static bool Same(Object a, Object b) {
            if (a is null) return b is null || b.m_Destroyed;
            if (b is null) return a.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public override bool Equals(object other) => other is Object o ? Same(this, o) : other == null && m_Destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        // Deferred to the end of the frame (or t seconds later), as in the engine.
        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) Engine.pendingDestroys.Add((obj, Engine.time + t)); }
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_Scene = SceneManagement.SceneManager.dontDestroyScene;
        }

        // The clone is a root object where the original is (or at the given place), named "<name>(Clone)".
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

        // Over active objects only (components enabled or not), in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
        public static T FindObjectOfType<T>() where T : Object { List<Object> l = Engine.FindAll(typeof(T)); return l.Count > 0 ? (T)l[0] : null; }
    }

    public class TextAsset : Object {
    }
}
