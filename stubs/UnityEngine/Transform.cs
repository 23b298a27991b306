// Stand-in for the Unity engine: Transform. Positions nest by translation only (no parent rotation or scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            if (value == parentValue)
            {
                return;
            }
            Vector3 world = position;
            bool was = go.activeInHierarchy;
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            if (was != go.activeInHierarchy)
            {
                Lifecycle.SetActive(go, !was);
            }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            // Setting rotation stores the value as the local rotation even under a parent, unlike
            // Unity, which converts the given world rotation to a local one.
            set { localRotation = value; }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return Matrix4x4.Translate(Vector3.zero - position); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public bool IsChildOf(Transform other)
        {
            return this == other || (parentValue != null && parentValue.IsChildOf(other));
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A child by name, or a path of names below this transform.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
    }
}
