// Part of the engine stand-in: what Unity's serializer does for scenes and prefabs.
// - FillReferences: a script's serialized fields of an Object type that are still null get a
//   child GameObject named after the field (carrying the field's component type), as if the
//   scene had wired them; other asset types get a blank placeholder.
// - Copy: Instantiate's deep copy of a hierarchy, with references inside it pointed at the copy.
// - BuildView: a prefab built from its view (Resources/<path>.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Prefabs
    {
        [ThreadStatic] static List<Type> filling;

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: public ones and [SerializeField] ones, not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                            list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }

        /// <summary>
        /// Unity leaves unassigned Object references null; this stub fills them instead. It nests
        /// at most five component types deep through the per-thread filling list, and it skips a
        /// component type already being filled further up, so that type's field stays null.
        /// </summary>
        internal static void FillReferences(Component c)
        {
            if (filling == null) filling = new List<Type>();
            if (filling.Count > 4) return;
            filling.Add(c.GetType());
            try
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || !ReferenceEquals(f.GetValue(c), null)) continue;
                    Object v = MakeReference(c.gameObject, f.Name, f.FieldType);
                    if (!ReferenceEquals(v, null)) f.SetValue(c, v);
                }
            }
            finally
            {
                filling.RemoveAt(filling.Count - 1);
            }
        }

        static Object MakeReference(GameObject owner, string name, Type type)
        {
            if (type == typeof(GameObject)) return Child(owner, name);
            if (type == typeof(Transform)) return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.ContainsGenericParameters || typeof(Transform).IsAssignableFrom(type) || filling.Contains(type)) return null;
                return Child(owner, name).AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return type.IsAbstract ? null : Resources.Load(type.Name, type) ?? ScriptableObject.CreateInstance(type);
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static GameObject Child(GameObject owner, string name)
        {
            var child = new GameObject(name, true);
            child.transform.SetParent(owner.transform, false);
            if (!owner.isAsset) child.isAsset = false;
            return child;
        }

        // ---- Instantiate ----

        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var p in pairs)
            {
                foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
                {
                    object v = CopyValue(f.GetValue(p.Key), f.FieldType, map, 0);
                    if (v != Skip) f.SetValue(p.Value, v);
                }
                if (p.Key is Behaviour b) ((Behaviour)p.Value).enabled = b.enabled;
            }
            foreach (var p in pairs) FillReferences(p.Value);
            MakeLive(root);
            Engine.AddRoot(root);
            if (root.activeInHierarchy) Engine.Activate(root);
            return root;
        }

        static void MakeLive(GameObject go)
        {
            go.isAsset = false;
            foreach (Transform c in go.transform.children) MakeLive(c.gameObject);
        }

        static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null) dst.transform.SetParent(parent.transform, false);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                dst.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.destroyed) CopyTree(child.gameObject, dst, map, pairs);
            return dst;
        }

        static readonly object Skip = new object();

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out Object m) ? m : uo;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 10 || declared == typeof(object) || declared.IsInterface || v is Delegate) return Skip;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1);
                    na.SetValue(e == Skip ? null : e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object e in (IList)v)
                {
                    object c = CopyValue(e, et, map, depth + 1);
                    nl.Add(c == Skip ? null : c);
                }
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields(t))
            {
                object fv = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1);
                if (fv != Skip) f.SetValue(n, fv);
            }
            return n;
        }

        // ---- views ----

        /// <summary>Builds a prefab asset from its view: {"name", "active", "components": {"Type": {fields}}, "children": [...]}.
        /// A field that holds an Object takes "@path" (an object of this prefab, "@" being its root), a Resources path
        /// for a prefab, or a name for a placeholder asset.</summary>
        internal static GameObject BuildView(JObject view, string defaultName)
        {
            var fields = new List<KeyValuePair<Component, JObject>>();
            GameObject root = BuildNode(view, null, defaultName, fields);
            JsonSerializer serializer = Serializer(root);
            foreach (var p in fields)
                using (JsonReader r = p.Value.CreateReader()) serializer.Populate(r, p.Key);
            foreach (var p in fields) FillReferences(p.Key);
            return root;
        }

        static GameObject BuildNode(JObject node, GameObject parent, string defaultName, List<KeyValuePair<Component, JObject>> fields)
        {
            var go = new GameObject((string)node["name"] ?? defaultName, true);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (node["active"] != null && !(bool)node["active"]) go.SetActive(false);
            if (node["position"] is JArray pos) go.transform.localPosition = new Vector3((float)pos[0], (float)pos[1], pos.Count > 2 ? (float)pos[2] : 0f);
            if (node["components"] is JObject comps)
                foreach (JProperty p in comps.Properties())
                {
                    Type type = Resources.FindType(p.Name);
                    if (type == null) throw new InvalidOperationException("No component type " + p.Name);
                    Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type, false);
                    fields.Add(new KeyValuePair<Component, JObject>(c, (JObject)p.Value));
                }
            if (node["children"] is JArray children)
                foreach (JObject child in children) BuildNode(child, go, "GameObject", fields);
            return go;
        }

        /// <summary>The JSON serializer that reads data as Unity's serializer would (the fields it serializes, Object references by name).</summary>
        internal static JsonSerializer Serializer(GameObject root)
        {
            var s = new JsonSerializer { ContractResolver = new UnityContractResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };
            s.Converters.Add(new ObjectReferenceConverter(root));
            return s;
        }

        class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        class ObjectReferenceConverter : JsonConverter
        {
            readonly GameObject root;

            public ObjectReferenceConverter(GameObject root) { this.root = root; }

            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType) && !typeof(ScriptableObject).IsAssignableFrom(objectType); }

            public override bool CanWrite { get { return false; } }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                string s = (string)reader.Value;
                if (s.StartsWith("@"))
                {
                    Transform t = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
                    if (t == null) throw new InvalidOperationException("No object " + s + " in " + root.name);
                    if (objectType == typeof(GameObject)) return t.gameObject;
                    return t.gameObject.GetComponent(objectType);
                }
                return Resources.Load(s, objectType);
            }
        }
    }
}
