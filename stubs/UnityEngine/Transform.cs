// Stand-in for the game engine: Transform (hierarchy and a full local TRS) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Unity's Space also has World (0); this stub has only Self.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_Parent is not null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) {
            if (ReferenceEquals(p, m_Parent)) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var oldScene = root.gameObject.m_Scene;
            Link(p);
            if (p is null) go.m_Scene = oldScene;
            if (worldPositionStays) {
                position = wp; rotation = wr;
                m_LocalScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            if (wasActive != go.activeInHierarchy) Engine.RefreshTree(go);
        }
        internal void Link(Transform p) {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        // Approximate, as in the engine: the scales multiplied down the hierarchy.
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent is null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            if (m_Parent is not null) p = m_Parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        // Self space moves along the object's own axes (rotation only, not scale).
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        /// <summary>
        /// relativeTo is ignored, so the move always follows the object's rotated axes, as Unity
        /// does for Space.Self; Unity's Space.World would move along world axes instead.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position += TransformDirection(translation);
        public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    // Kept simple: anchors at the parent's centre, so anchoredPosition is localPosition's x, y and the size is sizeDelta.
    public sealed class RectTransform : Transform {
        internal RectTransform() { }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
        public Vector2 offsetMax => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
    }
}
