// Stand-in for the Unity engine's Transform and RectTransform: not the engine. Computes world and local
// position, rotation and scale through the parent chain; RectTransform only records its layout values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [NonSerialized] Vector3 m_LocalPosition;
        [NonSerialized] Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root => m_Parent == null ? this : m_Parent.root;

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>
        /// Looks only at direct children with exactly that name, unlike Unity, which also takes a
        /// slash-separated path to search deeper.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in m_Children)
                if (child.name == n)
                    return child;
            return null;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            m_Parent?.m_Children.Remove(this);
            m_Parent = null;
            if (parent != null)
                AttachTo(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                m_LocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.RefreshActive();
        }

        internal void AttachTo(Transform _Parent)
        {
            m_Parent = _Parent;
            _Parent.m_Children.Add(this);
            gameObject.SetScene(_Parent.gameObject.m_Scene);
        }

        internal void CopyLocal(Transform _Other)
        {
            m_LocalPosition = _Other.m_LocalPosition;
            m_LocalRotation = _Other.m_LocalRotation;
            m_LocalScale = _Other.m_LocalScale;
        }

        // AddComponent<RectTransform> replaces the plain Transform, as in the engine.
        internal RectTransform ToRect()
        {
            var rect = new RectTransform();
            rect.CopyLocal(this);
            rect.m_Parent = m_Parent;
            if (m_Parent != null)
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rect;
            foreach (Transform child in m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }
            rect.m_GameObject = m_GameObject;
            m_GameObject.m_Components[0] = rect;
            m_Destroyed = true;
            return rect;
        }

        // ---- local values ----

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        // ---- world values ----

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 _Point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _Point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 _Point)
        {
            Vector3 p = m_Parent == null ? _Point : m_Parent.InverseTransformPoint(_Point);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
        }

        public Vector3 TransformDirection(Vector3 _Direction) => rotation * _Direction;

        // ---- moves ----

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
            => position += relativeTo == Space.World ? translation : TransformDirection(translation);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
                m_LocalRotation = m_LocalRotation * q;
            else
                rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
