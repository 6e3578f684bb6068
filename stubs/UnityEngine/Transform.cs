// Stand-in for UnityEngine.Transform: position, rotation and scale of an object relative to its
// parent, and the parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds local position, rotation and scale with a parent link and child list; world values
    /// compose up the parent chain, and SetParent moves the object between the engine's roots and a
    /// parent, firing activation changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void DetachChildren() { foreach (Transform child in children.ToArray()) child.SetParent(null, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.AddRoot(gameObject);
            // Only world position and rotation are kept here, unlike Unity, where SetParent with
            // worldPositionStays also adjusts localScale to keep the world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (gameObject.Live)
            {
                bool now = gameObject.activeInHierarchy;
                if (!wasActive && now) Engine.Activate(gameObject);
                else if (wasActive && !now) Engine.Deactivate(gameObject);
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }
}
