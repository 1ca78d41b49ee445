// Stand-in for the Unity engine's player loop: it keeps the live objects, runs the lifecycle
// calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke,
// delayed Destroy and scene loads. The start program and the tests advance it with Tick/Run*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
        internal static Action pendingSceneLoad;

        /// <summary>Runs once a frame after LateUpdate (tweens and other stand-ins hook in here).</summary>
        public static event Action FrameEnd;
        /// <summary>Exceptions thrown by game code inside lifecycle calls, logged as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in Live())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---------- frame loop ----------

        public static void Tick(float deltaTime = 1f / 60f)
        {
            if (pendingSceneLoad != null) { Action load = pendingSceneLoad; pendingSceneLoad = null; load(); }
            Time.Advance(deltaTime);
            // Tick makes no FixedUpdate call, unlike Unity's player loop, which runs FixedUpdate
            // and physics steps before Update.
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) RunStart(b);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (InvokeCall call in invokes.ToList())
            {
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (Time.time < call.due) continue;
                if (call.repeat < 0f) invokes.Remove(call); else call.due += Math.Max(call.repeat, 0.0001f);
                Call(call.owner, call.method);
            }
            foreach (Coroutine c in coroutines.ToList()) Resume(c);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            FrameEnd?.Invoke();
            foreach (var d in pendingDestroys.ToList())
                if (Time.time >= d.Value) { pendingDestroys.Remove(d); if (d.Key) DestroyNow(d.Key); }
        }

        public static void RunFrames(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Tick(deltaTime);
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f) Tick(deltaTime);
        }

        /// <summary>Runs frames until the condition holds or the time runs out; answers the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float deltaTime = 1f / 60f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Tick(deltaTime);
            }
            return true;
        }

        /// <summary>
        /// Test hook: a GameObject that a test built inactive (so no lifecycle call ran on it) becomes a
        /// prefab asset, as a scene or Resources refers to it: out of the scene (not found, updated or
        /// destroyed with it) and active as saved, so that its copies wake up when they are made.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                objects.Remove(g);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) behaviours.Remove(b);
            }
            go.activeSelfField = true;
            return go;
        }

        /// <summary>Destroys every object, scene and timer and forgets a quit request: a fresh player.</summary>
        public static void Reset()
        {
            // Objects that the teardown itself creates (a singleton asked for in OnDisable) go too.
            for (int pass = 0; pass < 10 && Live().Any(); pass++)
                foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            Errors.Clear();
            pendingSceneLoad = null;
            Resources.Clear();
            Time.Reset();
            SceneManager.Reset();
            Application.quitRequested = false;
        }

        // ---------- lifecycle ----------

        internal static MethodInfo Find(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                methods[(type, name)] = m;
                return m;
            }
        }

        internal static object Call(MonoBehaviour b, string name) { return CallMessage(b, name, null, false); }

        internal static object CallMessage(MonoBehaviour b, string name, object value, bool rethrow = false)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                object result = m.Invoke(b, args);
                // Any message returning IEnumerator, Update and LateUpdate included, is started as
                // a coroutine here; Unity does this for Start and similar messages but rejects an
                // IEnumerator Update with a script error and does not run it.
                if (result is IEnumerator routine && !rethrow) return b.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                if (rethrow) throw e.InnerException;
                Fail(e.InnerException);
                return null;
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        static void RunStart(MonoBehaviour b)
        {
            b.started = true;
            Call(b, "Start");
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Enable(MonoBehaviour b)
        {
            if (b.onEnableCalled || b.destroyed || !b.isActiveAndEnabled) return;
            b.onEnableCalled = true;
            Call(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) { Awake(b); Enable(b); }
        }

        /// <summary>Applies a change that may (de)activate part of the tree, then makes the lifecycle calls.</summary>
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<MonoBehaviour> subtree = Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            change();
            foreach (MonoBehaviour b in subtree)
            {
                if (b.destroyed) continue;
                if (b.gameObject.activeInHierarchy) { Awake(b); Enable(b); }
                else
                {
                    Disable(b);
                    StopCoroutines(b, c => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) { Awake(b); Enable(b); } else Disable(b);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go).ToList();
                foreach (MonoBehaviour b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Disable(b);
                foreach (MonoBehaviour b in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                {
                    if (b.awoken) Call(b, "OnDestroy");
                    Remove(b);
                }
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.OnDestroyed();
                    g.OnDestroyed();
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    Remove(b);
                }
                c.gameObject.components.Remove(c);
                c.OnDestroyed();
            }
            else obj.OnDestroyed();
        }

        static void Remove(MonoBehaviour b)
        {
            behaviours.Remove(b);
            StopCoroutines(b, c => true);
            invokes.RemoveAll(i => i.owner == (object)b);
            b.OnDestroyed();
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity logs the same error but returns null; this stub returns a Coroutine
                // already marked done, so a routine yielding it resumes at once.
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            c.resumeFrame = -1;
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.Ready()) return;
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(e); more = false; c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
                    continue;
                }
                c.Wait(top.Current);
                if (top.Current is IEnumerator nested && !(nested is CustomYieldInstruction)) c.stack.Push(nested);
            }
        }

        // ---------- Invoke ----------

        class InvokeCall { public MonoBehaviour owner; public string method; public float due; public float repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // ---------- scenes ----------

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && g.scene != DontDestroyScene).ToList())
                DestroyNow(go);
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                GameObject copy = (GameObject)Clone(comp.gameObject, parent, worldPositionStays);
                int index = comp.gameObject.components.IndexOf(comp);
                return copy.components[index];
            }
            if (!(original is GameObject source))
            {
                Object o = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                // Every field, private and non-serialized ones included, is copied by reference,
                // so a list or array is shared with the original; Unity copies only serialized
                // fields and gives the copy its own lists and arrays.
                foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(o, f.GetValue(original));
                o.instanceId = Object.NextId();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            var t = clone.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            bool active = clone.activeSelfField;
            clone.activeSelfField = false;
            if (parent != null) t.SetParent(parent, worldPositionStays);
            if (active) clone.SetActive(true);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelfField = source.activeSelfField;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            var rt = (RectTransform)source.transform;
            var crt = (RectTransform)go.transform;
            crt.sizeDelta = rt.sizeDelta; crt.pivot = rt.pivot; crt.anchorMin = rt.anchorMin; crt.anchorMax = rt.anchorMax;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
                cc.transform.Detach();
                typeof(Transform).GetField("parentField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cc.transform, go.transform);
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>
        /// As Unity's serializer does for a new component: serialized arrays, lists, strings, events
        /// and [Serializable] class fields that are null start empty.
        /// </summary>
        internal static void InitSerialized(object target, int depth)
        {
            Type type = target.GetType();
            if (depth > 6 || type.Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in AllFields(type))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
                else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
                    && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && t.Namespace?.StartsWith("System") != true)
                {
                    value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Assembly stubs = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == stubs
                        || (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly)
                        || f.IsDefined(typeof(SerializeField), false);
                    if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType || depth > 8) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            // Clones get a new, empty event here; Unity copies the persistent listeners set in the
            // Inspector, so its copy still calls them.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.IsSerializable && !type.Namespace?.StartsWith("System") == true || (type.IsSerializable && type.Namespace == null))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in AllFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // Any other reference, such as a Dictionary or an object of a class without
            // [Serializable], ends up shared by original and clone; Unity does not serialize such
            // fields, so its clone never shares them.
            return value;
        }
    }
}
