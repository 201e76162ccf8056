// Stand-in for UnityEngine (not Unity's code): the one static world - object lists, component life cycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), the frame loop, Destroy and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new(), prefabs = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<MonoBehaviour> toStart = new();
        internal static readonly List<Collider2D> colliders = new();
        internal static readonly List<Rigidbody2D> bodies = new();
        internal static readonly List<(Object obj, double due)> destroys = new();
        internal static readonly List<Component> pendingWake = new();
        internal static readonly Dictionary<string, Action> scenes = new();
        internal static readonly List<AsyncOperation> loadOperations = new();
        internal static bool building, dirty;
        internal static string activeScene = "", sceneToLoad;

        internal static bool Live(GameObject go) => !go.destroyed && !go.isPrefab && go.activeInHierarchy;

        // List.Remove would use Object.Equals, which takes two destroyed objects as equal.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider2D col) colliders.Add(col);
            else if (c is Rigidbody2D body) bodies.Add(body);
        }

        // New components come alive at once, or after the whole scene is built while a builder runs.
        internal static void Awaken(IEnumerable<Component> created)
        {
            if (building) { pendingWake.AddRange(created); return; }
            foreach (var c in created.ToArray())
                if (c is MonoBehaviour mb && Live(mb.go)) Wake(mb);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            mb.updateCall = Messages.Bind(mb, "Update");
            mb.lateUpdateCall = Messages.Bind(mb, "LateUpdate");
            Messages.Call(mb, "Awake", false, null, out _);
            Enable(mb);
            Messages.Call(mb, "OnApplicationPause", true, false, out _);
            toStart.Add(mb);
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is not MonoBehaviour mb || mb.destroyed) continue;
                if (!mb.awoken) { if (!building) Wake(mb); }
                else Enable(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeSelfField) ActivateTree(child.go);
        }

        // OnDisable, coroutines stopped, bodies at rest, colliders lose their contacts.
        internal static void DeactivateTree(GameObject go, bool root)
        {
            if (!root && !go.activeSelfField) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    Scheduler.StopAll(mb);
                }
                else if (c is Rigidbody2D body) { body.velocity = Vector2.zero; body.force = Vector2.zero; }
                else if (c is Collider2D col) col.lostContacts = true;
            }
            foreach (var child in go.transform.children.ToArray()) DeactivateTree(child.go, false);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled || !mb.enabledField || mb.destroyed || !Live(mb.go)) return;
            mb.onEnableCalled = true;
            Messages.Call(mb, "OnEnable", false, null, out _);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Messages.Call(mb, "OnDisable", false, null, out _);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is Collider2D col && !b.enabledField) col.lostContacts = true;
            if (b is not MonoBehaviour mb || !mb.awoken || mb.destroyed) return;
            if (mb.enabledField) Enable(mb); else Disable(mb);
        }

        // ---- the frame ----
        internal static void Frame()
        {
            Input.BeginFrame();
            Time.Advance();
            RunStarts();
            // Physics moves once per frame by that frame's deltaTime, before the Update calls.
            // Unity steps its physics on a fixed timestep, zero or more times a frame, and this
            // frame loop never sends FixedUpdate.
            Physics2D.Step();
            RunUpdates(false);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            RunUpdates(true);
            ProcessDestroys();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
                ProcessDestroys();
            }
            Compact();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            int count = toStart.Count;
            for (int i = 0; i < count; i++)
            {
                var mb = toStart[i];
                if (mb.started || mb.destroyed || !mb.enabledField || !Live(mb.go)) continue;
                mb.started = true;
                Messages.Call(mb, "Start", false, null, out var result);
                if (result is System.Collections.IEnumerator routine) Scheduler.Start(mb, routine);
            }
            toStart.RemoveAll(mb => mb.started || mb.destroyed);
        }

        static void RunUpdates(bool late)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var mb = behaviours[i];
                var call = late ? mb.lateUpdateCall : mb.updateCall;
                if (call == null || !mb.started || mb.destroyed || !mb.enabledField || !Live(mb.go)) continue;
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < destroys.Count; i++)
            {
                var (obj, due) = destroys[i];
                if (Time.now + 1e-6 < due) continue;
                destroys.RemoveAt(i);
                DestroyNow(obj);
                i = -1; // destroying can queue more; scan again from the start
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            dirty = true;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy", false, null, out _);
                if (go.transform.parentField != null) RemoveRef(go.transform.parentField.children, go.transform);
                go.transform.parentField = null;
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Messages.Call(mb, "OnDestroy", false, null, out _);
                }
                RemoveRef(c.go.components, c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children) Collect(child.go, all);
        }

        static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(o => o.destroyed || o.isPrefab);
            behaviours.RemoveAll(o => o.destroyed || o.go.isPrefab);
            colliders.RemoveAll(o => o.destroyed || o.go.isPrefab);
            bodies.RemoveAll(o => o.destroyed || o.go.isPrefab);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            sceneToLoad = name;
            var op = new AsyncOperation();
            loadOperations.Add(op);
            return op;
        }

        // Destroys every scene object not kept by DontDestroyOnLoad, builds the scene, then wakes it in creation order.
        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.isPrefab && !go.dontDestroy && go.transform.parentField == null) DestroyNow(go);
            activeScene = name;
            building = true;
            pendingWake.Clear();
            try { build(); }
            finally { building = false; }
            var created = pendingWake.ToArray();
            pendingWake.Clear();
            Awaken(created);
            foreach (var op in loadOperations) op.isDone = true;
            loadOperations.Clear();
        }

        // The object leaves the scene lists (at the end of the frame) and is kept aside as an asset.
        internal static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            prefabs.Add(go);
            dirty = true;
            foreach (var c in go.components) if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
            foreach (var child in go.transform.children) MarkPrefab(child.go);
        }

        internal static void SendPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && Live(mb.go)) Messages.Call(mb, "OnApplicationPause", true, paused, out _);
        }

        internal static void Reset()
        {
            foreach (var go in objects.Concat(prefabs))
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); prefabs.Clear(); behaviours.Clear(); toStart.Clear(); colliders.Clear(); bodies.Clear();
            destroys.Clear(); pendingWake.Clear(); scenes.Clear(); loadOperations.Clear();
            building = dirty = false;
            activeScene = "";
            sceneToLoad = null;
            Scheduler.Reset();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
        }
    }

    // Messages by name, any visibility, looked up on the object's class and then its base classes.
    internal static class Messages
    {
        sealed class Handler { public MethodInfo method; public Type parameter; }
        static readonly Dictionary<(Type, string), Handler[]> cache = new();

        static Handler[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            found = Array.Empty<Handler>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var list = new List<Handler>();
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length <= 1) list.Add(new Handler { method = m, parameter = ps.Length == 1 ? ps[0].ParameterType : null });
                }
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            return cache[(type, name)] = found;
        }

        internal static Action Bind(MonoBehaviour mb, string name)
        {
            foreach (var h in Find(mb.GetType(), name))
                if (h.parameter == null && h.method.ReturnType == typeof(void))
                    return (Action)Delegate.CreateDelegate(typeof(Action), mb, h.method);
            return null;
        }

        // Calls the named method (with the argument when it takes one); false when the behaviour has none.
        internal static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg, out object result)
        {
            result = null;
            var handlers = Find(mb.GetType(), name);
            if (handlers.Length == 0) return false;
            Handler pick = null;
            if (hasArg) pick = handlers.FirstOrDefault(h => h.parameter != null && Accepts(h.parameter, arg));
            pick ??= handlers.FirstOrDefault(h => h.parameter == null) ?? handlers[0];
            object[] args = null;
            if (pick.parameter != null)
            {
                if (!hasArg)
                {
                    Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
                        + "\nCalling function " + name + " with no parameters but the function requires 1.");
                    return true;
                }
                args = new[] { Convert(arg, pick.parameter) };
            }
            try { result = pick.method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static bool Accepts(Type type, object arg) =>
            arg == null ? !type.IsValueType : type.IsInstanceOfType(arg) || (type.IsPrimitive && arg is IConvertible);

        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg) || !type.IsPrimitive || arg is not IConvertible) return arg;
            try { return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return arg; }
        }

        internal static bool HasPlainMethod(MonoBehaviour mb, string name) => Find(mb.GetType(), name).Any(h => h.parameter == null);
    }
}
