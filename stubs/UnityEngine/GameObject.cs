// Stand-in for UnityEngine (not Unity's code): GameObject - components, activation, tags, SendMessage, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal Transform transformField;
        internal bool activeSelfField = true, dontDestroy, isPrefab;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transformField = new Transform();
            Attach(transformField);
            World.objects.Add(this);
        }

        public Transform transform => transformField;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformField; t != null; t = t.parentField)
                    if (!t.go.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            if (isPrefab || before == activeInHierarchy) return;
            if (value) World.ActivateTree(this); else World.DeactivateTree(this, true);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            World.Register(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformField;
            if (type == typeof(RectTransform)) return transformField as RectTransform ?? ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            World.Awaken(new[] { c });
            return c;
        }

        // A RectTransform takes the Transform's place: same parent, children, position, rotation and scale.
        RectTransform ReplaceTransform()
        {
            Transform old = transformField;
            var rect = new RectTransform { go = this, parentField = old.parentField };
            rect.localPosition = old.localPosition;
            rect.rotation = old.rotation;
            rect.localScale = old.localScale;
            if (old.parentField != null) old.parentField.children[old.parentField.children.FindIndex(t => ReferenceEquals(t, old))] = rect;
            foreach (var child in old.children) { child.parentField = rect; rect.children.Add(child); }
            old.children.Clear();
            components[0] = rect;
            transformField = rect;
            old.destroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        // Searches this object and then its children depth first, inactive ones included.
        public T GetComponentInChildren<T>()
        {
            // Unity's GetComponentInChildren without includeInactive returns only components on
            // active objects, but this stub returns them from inactive objects as well.
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transformField.children)
            {
                found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool answered = false;
            if (World.Live(this))
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        answered |= Messages.Call(mb, methodName, value != null, value, out _);
            if (!answered && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Names are compared whole, so this stub does not follow a name containing '/' as a
            // path, unlike Unity, which walks the hierarchy for such names.
            foreach (var go in World.objects)
                if (go.name == name && World.Live(go)) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException.
            foreach (var go in World.objects)
                if (go.tag == tag && World.Live(go)) found.Add(go);
            return found.ToArray();
        }
    }
}
