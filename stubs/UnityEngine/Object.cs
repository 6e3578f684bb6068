// Stand-in for UnityEngine.Object (the Unity engine is not on this machine): names, Unity's
// "destroyed equals null" comparison, Instantiate as a deep copy, Destroy at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objName;

        public virtual string name { get { return objName ?? ""; } set { objName = value; } }

        public HideFlags hideFlags { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

        public override int GetHashCode() { return id; }

        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = TransformOf(copy);
            if (t != null) t.SetParent(parent, worldPositionStays);
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Prefabs.Copy(go);
            if (original is Component c)
            {
                GameObject copy = Prefabs.Copy(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            // Other objects get only a shallow member copy in this stub, so their arrays and lists
            // stay shared with the original; Unity's Instantiate copies their serialized data
            // instead.
            Object clone = (Object)original.MemberwiseClone();
            clone.ResetIdentity(original.name + "(Clone)");
            return clone;
        }

        internal void ResetIdentity(string newName)
        {
            id = ++nextId;
            destroyed = false;
            objName = newName;
        }

        static Transform TransformOf(Object o)
        {
            if (o is GameObject go) return go.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the target's root object alive when a new scene
        /// is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
