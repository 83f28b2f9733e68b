// Stand-in for the Unity engine's player loop: the host (the example, a test) steps frames.
// Awake on AddComponent, OnEnable/OnDisable, Start before the first Update, FixedUpdate with
// Rigidbody integration, Update, coroutines, LateUpdate, then Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly HashSet<Component> s_Awake = new HashSet<Component>();
        static readonly HashSet<Component> s_Started = new HashSet<Component>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static float s_FixedAccumulator;
        const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Steps one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !s_Started.Contains(b)).ToList())
                if (s_Started.Add(b)) Call(b, "Start", null);
            s_FixedAccumulator += Time.deltaTime;
            var frameDelta = Time.deltaTime;
            // Runs every fixed step owed, however long the frame, unlike Unity, which limits the
            // time simulated per frame by Time.maximumDeltaTime.
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Behaviours()) Call(b, "FixedUpdate", null);
                foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Integrate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            foreach (var b in Behaviours()) Call(b, "Update", null);
            foreach (var p in Object.FindObjectsOfType<ParticleSystem>()) p.Advance(Time.deltaTime);
            foreach (var mb in Behaviours().OfType<MonoBehaviour>().ToList())
                foreach (var co in mb.m_Coroutines.ToList()) StepCoroutine(mb, co, false);
            foreach (var b in Behaviours()) Call(b, "LateUpdate", null);
            foreach (var o in s_ToDestroy.ToList()) DestroyNow(o);
            s_ToDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Steps frames until the given (scaled) seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (var t = 0f; t < seconds; t += deltaTime) Step(deltaTime);
        }

        /// <summary>Destroys the whole scene and resets time and input.</summary>
        public static void Reset()
        {
            foreach (var g in Roots.ToList()) DestroyNow(g);
            Roots.Clear(); s_Awake.Clear(); s_Started.Clear(); s_ToDestroy.Clear();
            s_FixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
        }

        /// <summary>A prefab asset: kept out of the scene (no messages), Instantiate makes active clones of it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { m_IsAsset = true };

        /// <summary>Hands in a serialized field, as the scene or a prefab would.</summary>
        public static T With<T>(this T target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, ALL);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static MonoBehaviour s_Runner;

        /// <summary>Runs a coroutine of the stand-in libraries (UniRx, DUCK) on a runner of the scene.</summary>
        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!s_Runner) s_Runner = new GameObject("CoroutineRunner").AddComponent<MonoBehaviour>();
            return s_Runner.StartCoroutine(routine);
        }

        static IEnumerable<Behaviour> Behaviours() =>
            Roots.ToList().SelectMany(Walk).Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components.ToList()).OfType<Behaviour>()
                .Where(b => b.enabled && !b.m_Destroyed && s_Awake.Contains(b));

        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.m_Children.ToList())
                foreach (var g in Walk(child.gameObject)) yield return g;
        }

        internal static bool IsAwake(Component c) => s_Awake.Contains(c);

        internal static void Awaken(Component c)
        {
            if (!s_Awake.Add(c)) return;
            Call(c, "Awake", null);
            if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable", null);
        }

        internal static void Activated(GameObject g)
        {
            foreach (var c in g.m_Components.ToList())
            {
                if (!IsAwake(c)) Awaken(c);
                else if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable", null);
            }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (var c in g.m_Components.ToList())
            {
                if (IsAwake(c) && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable", null);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        internal static void MarkDestroy(Object o) { if (!s_ToDestroy.Contains(o)) s_ToDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (var g in Walk(go).Reverse().ToList())
                {
                    if (g.activeInHierarchy) Deactivated(g);
                    foreach (var c in g.m_Components.ToList()) DestroyComponent(c, false);
                    g.m_Destroyed = true;
                }
                var parent = go.transform.parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                Roots.Remove(go);
            }
            else if (o is Component c) DestroyComponent(c, true);
            else o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool single)
        {
            if (single && c.gameObject.activeInHierarchy && IsAwake(c) && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable", null);
            if (IsAwake(c)) Call(c, "OnDestroy", null);
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            c.m_Destroyed = true;
            if (single) c.gameObject.m_Components.Remove(c);
            s_Awake.Remove(c); s_Started.Remove(c);
        }

        /// <summary>Calls a message method (any visibility) with no or one argument.</summary>
        internal static void Call(object target, string name, object arg)
        {
            var type = target.GetType();
            if (!s_Methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(ALL).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                s_Methods[(type, name)] = m;
            }
            if (m == null) return;
            var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            // Any message that returns IEnumerator starts a coroutine here, Update included,
            // whereas Unity accepts only some messages, such as Start, as coroutines.
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        internal static void StepCoroutine(MonoBehaviour mb, Coroutine co, bool first)
        {
            while (!co.m_Done)
            {
                if (!first && !Ready(co)) return;
                first = false;
                var top = co.m_Stack.Peek();
                if (!top.MoveNext())
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; mb.m_Coroutines.Remove(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); first = true; continue; }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                co.m_ResumeTime = y is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
                return;
            }
        }

        static bool Ready(Coroutine co) => co.m_Wait switch
        {
            WaitForSeconds _ => Time.time >= co.m_ResumeTime,
            Coroutine other => other.m_Done,
            _ => Time.frameCount > co.m_WaitFrame,
        };

        // ---- Instantiate: a clone of the hierarchy, with references inside it re-pointed ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneHierarchy(go, parent);
            if (original is Component c) return CloneHierarchy(c.gameObject, parent).m_Components[c.gameObject.m_Components.IndexOf(c)];
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var root = CloneObject(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            root.SetActiveSilently(source.activeSelf);
            if (root.activeInHierarchy) foreach (var g in Walk(root)) if (g.activeInHierarchy) Activated(g);
            return root;
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            var go = new GameObject(source.name, types) { layer = source.layer, tag = source.tag };
            go.SetActiveSilently(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rt) ((RectTransform)go.transform).sizeDelta = rt.sizeDelta;
            foreach (var c in source.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go; copy.name = c.name;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.m_Children.ToList())
            {
                var childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.SetActiveSilently(child.gameObject.activeSelf);
            }
            return go;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Host).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(ALL))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && !IsEngineType(t)) continue;
                    if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (TryCopyValue(f.GetValue(from), map, out var value)) f.SetValue(to, value);
                }
            }
        }

        static bool TryCopyValue(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            switch (value)
            {
                case null: return true;
                case Object o: result = map.TryGetValue(o, out var mapped) ? mapped : o; return true;
                case string _: return true;
                case Delegate _: return false;
                case Array array:
                {
                    var copy = (Array)array.Clone();
                    for (var i = 0; i < copy.Length; i++)
                        if (TryCopyValue(array.GetValue(i), map, out var item)) copy.SetValue(item, i);
                    result = copy; return true;
                }
                case IList list when value.GetType().IsGenericType:
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var e in list) { TryCopyValue(e, map, out var item); copy.Add(item); }
                    result = copy; return true;
                }
            }
            var type = value.GetType();
            if (type.IsValueType) return true;
            if ((type.Attributes & TypeAttributes.Serializable) == 0 && !IsEngineType(type)) return false;
            var obj = Activator.CreateInstance(type, true);
            CopyFields(value, obj, map);
            result = obj; return true;
        }
    }
}
