// Stand-in for UnityEngine (not Unity's code): Object - names, Instantiate, Destroy, DontDestroyOnLoad,
// FindObjectsOfType, and the "destroyed object equals null" comparison.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        internal Object ShallowCopy() { var copy = (Object)MemberwiseClone(); copy.id = ++nextId; return copy; }

        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = Alive(a), bLive = Alive(b);
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        // ---- Destroy: takes effect at the end of the frame (or after t seconds of scaled time) ----
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj)) return;
            World.destroys.Add((obj, Time.now + Math.Max(0f, t)));
        }
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.dontDestroy = true;
        }

        // Components (or GameObjects) on active scene objects; prefabs are not in the scene.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in World.objects)
            {
                if (!World.Live(go)) continue;
                if (go is T g) { found.Add(g); continue; }
                foreach (var c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }
    }

    // Copies a GameObject hierarchy the way Instantiate does: new components (field initializers run),
    // serialized fields copied, references into the original hierarchy pointed at the clones.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // Unity's Instantiate copies only the serialized fields of such an object and
                // gives it new lists and arrays, but this shallow copy copies every field,
                // non-serialized ones too, and shares reference fields with the original.
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var (from, to) in pairs)
                foreach (var f in SerializedFields(from.GetType()))
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            World.Awaken(pairs.ConvertAll(p => p.to));
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfField = source.activeSelf;
            map[source] = go;
            Transform from = source.transform, to = go.transform;
            if (from is RectTransform rect) { var r = (RectTransform)go.AddComponent(typeof(RectTransform)); r.sizeDelta = rect.sizeDelta; to = r; }
            map[from] = to;
            to.parentField = parent;
            parent?.children.Add(to);
            to.localPosition = from.localPosition;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in from.children.ToArray()) CloneTree(child.gameObject, to, map, pairs);
            return go;
        }

        // Fields Unity would serialize: public or [SerializeField], not static/const/readonly/[NonSerialized],
        // of a serializable type. The engine's own bookkeeping (Object, Component, Behaviour, Transform) is not copied.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            // Delegate fields count as serializable here, so Instantiate hands the original's
            // delegate to the clone; Unity does not serialize plain delegates, so a Unity clone
            // keeps the value set by the field's initializer.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
            // A jagged array such as int[][] passes this check and List<List<int>> passes the next
            // one, so this stub copies both to clones, while Unity does not serialize nested
            // arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (IsEngineStruct(t)) return true;
            return IsCustomSerializable(t);
        }

        static bool IsEngineStruct(Type t) => t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine");
        static bool IsCustomSerializable(Type t) =>
            !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value is null) return null;
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || IsEngineStruct(t)) return value;
            if (value is Array array)
            {
                var e = t.GetElementType();
                if (e.IsPrimitive || e.IsEnum || e == typeof(string) || IsEngineStruct(e)) return array.Clone();
                var copy = Array.CreateInstance(e, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth < 10 && IsCustomSerializable(t))
            {
                // a boxed struct from GetValue is already a fresh copy; a class gets a new instance
                object copy = t.IsValueType ? value
                    : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
