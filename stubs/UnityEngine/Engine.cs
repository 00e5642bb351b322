// Stand-in for the game engine: the internal frame loop, messages, coroutines, Invoke, deferred destroy,
// Instantiate cloning and the serializer's field defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    internal static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        internal static readonly List<Component> components = new List<Component>();     // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double time)> pendingDestroys = new List<(Object, double)>();
        internal static double time;
        internal static float deltaTime;
        internal static int frameCount;
        const double Eps = 1e-6;

        internal class Invocation { public MonoBehaviour owner; public string method; public double time; }

        internal static void Forget() {
            foreach (GameObject go in objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            time = 0; deltaTime = 0; frameCount = 0;
        }

        // ---- messages: found by reflection, private ones too, on the most derived class declaring them
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The engine's own base classes hold no script methods.
        static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(t);

        // argc -1: a method taking no argument or one (SendMessage, StartCoroutine by name).
        internal static MethodInfo FindMethod(Type type, string name, int argc) {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; found == null && !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared)) {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 ? n <= 1 : n == argc)) { found = m; break; }
                }
            return methods[(type, name, argc)] = found;
        }

        // An exception in a script is logged and the frame goes on, as in the engine.
        internal static void Call(Component c, MethodInfo m, object[] args) {
            try {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static void Message(Component c, string name, params object[] args) {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m != null) Call(c, m, args.Length == 0 ? null : args);
        }

        // ---- activation: Awake once its object is active, then OnEnable/OnDisable as it turns on or off
        internal static void Refresh(Component c) {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            if (active && !c.m_Awoken) {
                c.m_Awoken = true;
                Message(c, "Awake");
                if (c.m_Destroyed) return;
                active = go.activeInHierarchy;
            }
            if (!active && c is MonoBehaviour mb) StopCoroutines(mb); // deactivating the object stops its coroutines
            bool on = active && (c is not Behaviour b || b.m_Enabled);
            if (on == c.m_EnabledState) return;
            c.m_EnabledState = on;
            Message(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go) {
            foreach (Component c in go.m_Components.ToArray()) Refresh(c);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) RefreshTree(t.gameObject);
        }

        // ---- the frame, after time and input have advanced
        internal static void Frame() {
            foreach (Component c in components.ToArray())
                if (!c.m_Started && c.m_EnabledState && !c.m_Destroyed && !DestroyDue(c)) { c.m_Started = true; Message(c, "Start"); }
            EachStarted("Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.m_Done && co.m_Wait is not WaitForEndOfFrame && Due(co)) Advance(co);
            foreach (Invocation inv in invokes.ToArray())
                if (time + Eps >= inv.time) {
                    invokes.Remove(inv);
                    if (!inv.owner) continue;
                    MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Call(inv.owner, m, null);
                }
            EachStarted("LateUpdate");
            foreach (Component c in components.ToArray()) if (c is Canvas cv && c.m_EnabledState && !c.m_Destroyed) cv.Place();
            // OnRenderImage is passed null for both its source and destination render textures in
            // this stub, unlike Unity, which hands it the camera's rendered image and the target
            // texture to write into.
            foreach (Component c in components.ToArray())
                if (c.m_EnabledState && !c.m_Destroyed && FindMethod(c.GetType(), "OnRenderImage", 2) != null && c.m_GameObject.GetComponent(typeof(Camera)) != null)
                    Message(c, "OnRenderImage", null, null);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.m_Done && co.m_Wait is WaitForEndOfFrame) Advance(co);
            var due = pendingDestroys.FindAll(p => p.time <= time + Eps);
            pendingDestroys.RemoveAll(p => p.time <= time + Eps);
            foreach (var p in due) DestroyNow(p.obj);
            SceneManager.LoadPending();
            coroutines.RemoveAll(co => co.m_Done);
            components.RemoveAll(c => c.m_Destroyed);
            objects.RemoveAll(go => go.m_Destroyed);
        }

        static void EachStarted(string message) {
            foreach (Component c in components.ToArray())
                if (c.m_Started && c.m_EnabledState && !c.m_Destroyed && !DestroyDue(c)) Message(c, message);
        }

        // A component whose destroy (or its object's, or an object's above it) is due gets no more Start, Update or LateUpdate.
        static bool DestroyDue(Component c) {
            foreach (var p in pendingDestroys)
                for (Transform t = c.m_GameObject.m_Transform; p.time <= time + Eps && t is not null; t = t.m_Parent)
                    if (ReferenceEquals(p.obj, c) || ReferenceEquals(p.obj, t.m_GameObject)) return true;
            return false;
        }

        // ---- coroutines
        static bool Due(Coroutine co) => co.m_Wait switch {
            WaitForSeconds _ => frameCount > co.m_Frame && time + Eps >= co.m_Until,
            Coroutine other => other.m_Done,
            _ => frameCount > co.m_Frame, // null or anything else: the next frame
        };

        internal static void Advance(Coroutine co) {
            while (!co.m_Done) {
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more) {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is Coroutine awaited && awaited.m_Done) continue;
                co.m_Wait = y;
                co.m_Frame = frameCount;
                if (y is WaitForSeconds w) co.m_Until = time + w.m_Seconds;
                return;
            }
        }

        // A coroutine waiting on this one goes on at once.
        static void Finish(Coroutine co) {
            co.m_Done = true;
            foreach (Coroutine waiter in coroutines.ToArray()) if (!waiter.m_Done && waiter.m_Wait == co) Advance(waiter);
        }

        internal static void StopCoroutines(MonoBehaviour mb) {
            foreach (Coroutine co in coroutines) if (co.m_Owner == (object)mb) co.m_Done = true;
        }

        // ---- destroy: OnDisable then OnDestroy; a GameObject takes its children with it
        internal static void DestroyNow(Object obj) {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go) {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree) foreach (Component c in g.m_Components.ToArray()) Disable(c);
                foreach (GameObject g in tree) foreach (Component c in g.m_Components.ToArray()) Kill(c);
                foreach (GameObject g in tree) g.m_Destroyed = true;
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) {
                Disable(c);
                Kill(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }
        static void Disable(Component c) { if (c.m_EnabledState) { c.m_EnabledState = false; Message(c, "OnDisable"); } }
        static void Kill(Component c) {
            if (c.m_Awoken && !c.m_Destroyed) Message(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }
        static void Collect(GameObject go, List<GameObject> into) {
            into.Add(go);
            foreach (Transform t in go.m_Transform.m_Children) Collect(t.gameObject, into);
        }

        // ---- finding
        internal static List<Object> FindAll(Type type) {
            var r = new List<Object>();
            foreach (GameObject go in objects) {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static List<Component> InChildren(GameObject go, Type type, bool includeInactive, bool firstOnly) {
            var r = new List<Component>();
            void Walk(GameObject g) {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (Component c in g.m_Components)
                    if (type.IsInstanceOfType(c)) { r.Add(c); if (firstOnly) return; }
                foreach (Transform t in g.m_Transform.m_Children) { if (firstOnly && r.Count > 0) return; Walk(t.gameObject); }
            }
            Walk(go);
            return r;
        }

        // Adding a RectTransform replaces the object's Transform, keeping its place and values.
        internal static RectTransform MakeRectTransform(GameObject go) {
            Transform old = go.m_Transform;
            var rt = new RectTransform {
                m_GameObject = go, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale,
                m_Parent = old.m_Parent, m_Awoken = old.m_Awoken, m_EnabledState = old.m_EnabledState, m_Started = old.m_Started,
            };
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            components.Add(rt);
            old.m_Destroyed = true;
            if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            go.m_Transform = rt;
            return rt;
        }

        // ---- Instantiate: clone the hierarchy, point references inside it at the clones, then Awake/OnEnable
        static readonly object Keep = new object();

        internal static Object Clone(Object original, Vector3? pos, Quaternion rot) {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null) { Object copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyTree(src, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = src.name + "(Clone)";
            root.m_Transform.m_LocalPosition = pos ?? src.m_Transform.position;
            root.m_Transform.m_LocalRotation = pos.HasValue ? rot : src.m_Transform.rotation;
            foreach (var (_, to) in pairs) FillDefaults(to, 0);
            RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs) {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_Active = src.m_Active };
            if (src.m_Transform is RectTransform) MakeRectTransform(go);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add((src.m_Transform, go.m_Transform));
            foreach (Component c in src.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.m_Transform.m_Children) CopyTree(child.gameObject, map, pairs).m_Transform.Link(go.m_Transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
            if (from is Transform ft) {
                var tt = (Transform)to;
                tt.m_LocalPosition = ft.m_LocalPosition; tt.m_LocalRotation = ft.m_LocalRotation; tt.m_LocalScale = ft.m_LocalScale;
                if (ft is RectTransform fr && tt is RectTransform tr) { tr.sizeDelta = fr.sizeDelta; tr.pivot = fr.pivot; }
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
            CopyObjectFields(from, to, map);
        }

        /// <summary>
        /// Every instance field declared below the engine's base classes is copied here, private
        /// and [NonSerialized] ones included, unlike Unity, whose Instantiate copies only
        /// serialized fields and leaves the rest at the values the clone's own constructor and
        /// initializers gave them.
        /// </summary>
        static void CopyObjectFields(object from, object to, Dictionary<object, object> map) {
            for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared)) {
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Keep) f.SetValue(to, v);
                }
        }

        // Engine objects are remapped into the clone; arrays, lists and [Serializable] classes are copied;
        // other reference types, which the engine's serializer cannot carry, keep the clone's own initial value.
        static object CopyValue(object v, Dictionary<object, object> map) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a) {
                var r = (Array)a.Clone();
                map[v] = r;
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); r.SetValue(e == Keep ? null : e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (object e in (IList)v) { object c = CopyValue(e, map); l.Add(c == Keep ? null : c); }
                return l;
            }
            if (v is Delegate d) {
                Delegate r = null;
                foreach (Delegate part in d.GetInvocationList())
                    r = Delegate.Combine(r, part.Target != null && map.TryGetValue(part.Target, out object target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part);
                return r;
            }
            if (IsSerializableClass(t)) {
                object c = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = c;
                CopyObjectFields(v, c, map);
                return c;
            }
            return Keep;
        }

        // ---- the serializer's defaults for public and [SerializeField] fields left null
        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);

        static object NewDefault(Type t) {
            if (t == typeof(string)) return "";
            if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!IsSerializableClass(t)) return null;
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void FillDefaults(object o, int depth) {
            if (depth > 7) return; // the serializer's depth guard
            for (Type t = o.GetType(); !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared)) {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object v = f.GetValue(o);
                    if (v == null && (v = NewDefault(f.FieldType)) != null) f.SetValue(o, v);
                    if (v == null) continue;
                    if (IsSerializableClass(v.GetType())) FillDefaults(v, depth + 1);
                    else if (v is IList list && (v is Array { Rank: 1 } || v.GetType().IsGenericType)) {
                        Type et = v.GetType().IsArray ? v.GetType().GetElementType() : v.GetType().GetGenericArguments()[0];
                        for (int i = 0; i < list.Count; i++) {
                            if (list[i] == null && (et == typeof(string) || IsSerializableClass(et))) list[i] = NewDefault(et);
                            if (list[i] != null && IsSerializableClass(list[i].GetType())) FillDefaults(list[i], depth + 1);
                        }
                    }
                }
        }
    }
}
