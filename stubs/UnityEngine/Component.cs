// Stand-in for UnityEngine.Component: a part of a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Forwards its lookups and SendMessage to its GameObject. Unlike Unity's, it offers no
    /// SendMessage overload that takes a value or leaves out options.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
    }
}
