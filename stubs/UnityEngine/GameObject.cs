// Stand-in for UnityEngine.GameObject: a named holder of components with an active state, in a
// parent/child hierarchy kept by its Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            transform = t;
            if (!asset) Engine.AddRoot(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>True while the object is part of the running scene (not a prefab asset, not destroyed).</summary>
        internal bool Live { get { return !isAsset && !destroyed; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!Live) return;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, true); }

        internal Component AddComponent(Type type, bool fill)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1 })
                    if (r != null && GetComponent(r) == null) AddComponent(r, fill);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (fill) Prefabs.FillReferences(c);
            if (Live && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            // Here every ancestor is searched, whether active or not. Unity's GetComponentInParent
            // without includeInactive returns components only from active GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>Calls the method on every script of the object; an inactive object gets no messages, as in Unity.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is never read, so no error is logged when nothing receives the
            // message. Unity's BroadcastMessage logs one under RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active GameObject by name, or by a path "A/B/C" from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (parts.Length == 1 ? go.name == name : go.transform.parent == null && go.name == parts[0])
                {
                    if (parts.Length == 1) return go;
                    Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }
}
