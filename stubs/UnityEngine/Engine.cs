// Stand-in for Unity's native object runtime: the objects, messages, Instantiate, Destroy, coroutines and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static bool building, inFrame, inEndOfFrame;
        internal static int depth;
        internal static double time;
        internal static long framesSinceReset;
        static bool dirty;

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c._gameObject = go;
            go._components.Add(c);
            if (c is Camera cam)
                cameras.Add(cam);
            if (c is MonoBehaviour mb)
            {
                Type t = mb.GetType();
                if (FindMessage(t, "Update") != null)
                    updaters.Add(mb);
                if (FindMessage(t, "FixedUpdate") != null)
                    fixedUpdaters.Add(mb);
                if (FindMessage(t, "LateUpdate") != null)
                    lateUpdaters.Add(mb);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: " + type + " is not a Component type");
            if (type == typeof(Transform))
                return go.transform;
            if (type == typeof(RectTransform))
            {
                EnsureRect(go);
                return go.transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is UI.Graphic || c is UI.Selectable || c is UI.ScrollRect)
                EnsureRect(go);
            if (c is MonoBehaviour mb)
                Sync(mb);
            return c;
        }

        static void EnsureRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform)
                return;
            var rt = new RectTransform();
            rt._gameObject = go;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt._parent = old._parent;
            if (!ReferenceEquals(old._parent, null))
            {
                int i = old._parent._children.IndexOf(old);
                old._parent._children[i] = rt;
            }
            foreach (Transform child in old._children)
            {
                child._parent = rt;
                rt._children.Add(child);
            }
            old._children.Clear();
            go._components[0] = rt;
            old._destroyed = true;
        }

        internal static Camera MainCamera()
        {
            Camera first = null;
            foreach (Camera c in cameras)
            {
                if (c._destroyed)
                    continue;
                if (c._gameObject.tag == "MainCamera" && c.enabled && c._gameObject.activeInHierarchy)
                    return c;
                if (ReferenceEquals(first, null))
                    first = c;
            }
            return first;
        }

        internal static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform._children)
                CollectTree(child._gameObject, into);
        }

        internal static void CollectComponents(GameObject root, Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !root.activeInHierarchy)
                return;
            Collect(root, type, includeInactive, into, firstOnly);
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !go._activeSelf)
                return;
            foreach (Component c in go._components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    into.Add(c);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in go.transform._children)
            {
                Collect(child._gameObject, type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0)
                    return;
            }
        }

        internal static Object[] FindAll(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go._destroyed)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go._components)
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                        result.Add(c);
                }
            }
            return result.ToArray();
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (messages.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    // Only OnApplicationPause may take an argument, one bool; any other message
                    // must take none, so a method such as OnApplicationFocus(bool) or
                    // OnTriggerEnter2D(Collider2D), which Unity does call, is never found.
                    bool ok = name == "OnApplicationPause" ? ps.Length == 1 && ps[0].ParameterType == typeof(bool) : ps.Length == 0;
                    if (ok)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            messages[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour b, string name, object[] args = null)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null)
                return;
            depth++;
            try
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (name == "Start" && r is IEnumerator e)
                    StartCoroutine(b, e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                depth--;
            }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            // Besides going to the log as in Unity, each exception is also kept in
            // EngineHost.Exceptions.
            lock (EngineHost.Exceptions)
                EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }

        // Brings the behaviour's Awake/OnEnable/OnDisable state in line with its object's active state and enabled flag.
        internal static void Sync(MonoBehaviour b)
        {
            if (building || b._destroyed || ReferenceEquals(b._gameObject, null) || b._gameObject._dying)
                return;
            bool active = b._gameObject.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
                if (b._destroyed || b._gameObject._dying)
                    return;
                active = b._gameObject.activeInHierarchy;
            }
            bool want = active && b.enabled && b._awoken;
            if (want && !b._notified)
            {
                b._notified = true;
                if (!b._started && !b._inStartQueue)
                {
                    b._inStartQueue = true;
                    startQueue.Add(b);
                }
                Send(b, "OnEnable");
            }
            else if (!want && b._notified)
            {
                b._notified = false;
                Send(b, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            var list = new List<GameObject>();
            CollectTree(go, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g._components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                        Sync(mb);
                }
            }
            if (!go.activeInHierarchy)
            {
                foreach (Coroutine co in coroutines)
                {
                    if (!co.done && !ReferenceEquals(co.owner, null) && !ReferenceEquals(co.owner._gameObject, null) && !co.owner._gameObject.activeInHierarchy)
                        co.done = true;
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go._activeSelf == value)
                return;
            bool was = go.activeInHierarchy;
            go._activeSelf = value;
            if (was != go.activeInHierarchy)
                SyncTree(go);
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(t._parent, parent))
                return;
            for (Transform x = parent; !ReferenceEquals(x, null); x = x._parent)
            {
                if (ReferenceEquals(x, t))
                    return;
            }
            Vector3 world = t.position;
            bool was = t._gameObject.activeInHierarchy;
            if (!ReferenceEquals(t._parent, null))
                t._parent._children.RemoveAll(x => ReferenceEquals(x, t));
            t._parent = parent;
            if (!ReferenceEquals(parent, null))
                parent._children.Add(t);
            if (worldPositionStays)
                t.position = world;
            if (was != t._gameObject.activeInHierarchy)
                SyncTree(t._gameObject);
        }

        internal static void RunStarts()
        {
            for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                // As in Unity, a starting object is told of the unpause after its Awake and before its Start.
                foreach (MonoBehaviour b in batch)
                {
                    if (!b._destroyed && !b._started && b._notified)
                        Send(b, "OnApplicationPause", new object[] { false });
                }
                foreach (MonoBehaviour b in batch)
                {
                    b._inStartQueue = false;
                    if (b._destroyed || b._started || !b._notified)
                        continue;
                    b._started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void SendAll(List<MonoBehaviour> list, string name)
        {
            if (list.Count == 0)
                return;
            foreach (MonoBehaviour b in list.ToArray())
            {
                if (!b._destroyed && b._notified && b._started)
                    Send(b, name);
            }
        }

        internal static void SendToObject(GameObject go, string name)
        {
            if (Object.IsNull(go))
                return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed && mb._notified)
                    Send(mb, name);
            }
        }

        internal static void SendToActive(string name, object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb._destroyed && mb._awoken)
                        Send(mb, name, args);
                }
            }
        }

        internal static Vector3 ToScreen(Vector3 world)
        {
            Camera cam = MainCamera();
            if (!ReferenceEquals(cam, null))
                return cam.WorldToScreenPoint(world);
            return new Vector3(world.x * 100f + Screen.width / 2f, world.y * 100f + Screen.height / 2f, 0f);
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool hasParent, bool worldStays, bool hasPosition, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (original is Component oc)
                source = oc._gameObject;
            if (ReferenceEquals(source, null))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), typeof(Object), null);
                copy._name = original._name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(source, null, map, pairs);
            clone._name = source._name + "(Clone)";
            foreach (var p in pairs)
            {
                if (p.Key is Transform st)
                {
                    var ct = (Transform)p.Value;
                    ct.localPosition = st.localPosition;
                    ct.localRotation = st.localRotation;
                    ct.localScale = st.localScale;
                }
                else
                {
                    // Every instance field down to the Unity base type is copied, private and
                    // non-serialized ones too, while Unity's Instantiate carries over only
                    // serialized fields and leaves the others at their initial values.
                    CopyFields(p.Key, p.Value, p.Key.GetType(), StopType(p.Key), map);
                    if (p.Key is Behaviour sb)
                        ((Behaviour)p.Value).SetEnabledRaw(sb.enabled);
                }
            }
            Transform t = clone.transform;
            Vector3 sourceWorld = source.transform.position;
            if (hasParent && !ReferenceEquals(parent, null))
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            if (hasPosition)
            {
                t.position = position;
                t.localRotation = rotation;
            }
            else if (ReferenceEquals(t._parent, null) || worldStays)
                t.position = sourceWorld;
            if (!building && clone.activeInHierarchy)
                SyncTree(clone);
            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        static Type StopType(Component c)
        {
            if (c is MonoBehaviour)
                return typeof(MonoBehaviour);
            if (c is Behaviour)
                return typeof(Behaviour);
            return typeof(Component);
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source._name);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            if (source.transform is RectTransform)
                EnsureRect(go);
            if (!ReferenceEquals(parent, null))
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            for (int i = 1; i < source._components.Count; i++)
            {
                Component sc = source._components[i];
                if (sc._destroyed)
                    continue;
                var cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                Attach(go, cc);
                map[sc] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
            }
            foreach (Transform child in source.transform._children)
                CloneObject(child._gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                }
            }
        }

        // Arrays, lists and [Serializable] script classes/structs are copied; references into the cloned hierarchy are remapped.
        static object CloneValue(object v, Dictionary<Object, Object> map, int level)
        {
            if (v == null)
                return null;
            if (v is Object o)
            {
                Object m;
                if (map != null && map.TryGetValue(o, out m))
                    return m;
                return o;
            }
            Type t = v.GetType();
            // Delegates are handed over as they are, so the clone's delegates still point at the
            // original's targets; Unity does not copy plain delegate fields.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || level > 8)
                return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                Type et = t.GetElementType();
                if (a.Rank == 1 && !et.IsPrimitive && !et.IsEnum && et != typeof(string))
                {
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(CloneValue(copy.GetValue(i), map, level + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in src)
                    list.Add(CloneValue(item, map, level + 1));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CloneValue(f.GetValue(v), map, level + 1));
                }
                return copy;
            }
            // Any other object, such as a Dictionary or a class without [Serializable], comes back
            // as the same reference, so the clone shares it with the original; Unity would not
            // serialize such a field and the clone would get its own initial value.
            return v;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
                return;
            destroys.Add(new PendingDestroy { target = obj, due = time + Math.Max(0f, delay) });
        }

        internal static void DestroyPhase()
        {
            for (int guard = 0; destroys.Count > 0 && guard < 100; guard++)
            {
                var due = new List<Object>();
                for (int i = 0; i < destroys.Count; i++)
                {
                    if (destroys[i].due <= time + 1e-6)
                    {
                        due.Add(destroys[i].target);
                        destroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0)
                    break;
                foreach (Object o in due)
                {
                    if (!o._destroyed)
                        DestroyNow(o);
                }
            }
            Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                var list = new List<GameObject>();
                CollectTree(go, list);
                foreach (GameObject g in list)
                    g._dying = true;
                foreach (GameObject g in list)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb._notified && !mb._destroyed)
                        {
                            mb._notified = false;
                            Send(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in list)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed)
                            Send(mb, "OnDestroy");
                    }
                }
                Transform t = go.transform;
                if (!ReferenceEquals(t._parent, null))
                    t._parent._children.RemoveAll(x => ReferenceEquals(x, t));
                foreach (GameObject g in list)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components)
                        c._destroyed = true;
                }
                KillCoroutines();
                dirty = true;
            }
            else if (o is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    if (mb._notified)
                    {
                        mb._notified = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb._awoken)
                        Send(mb, "OnDestroy");
                }
                c._destroyed = true;
                if (!ReferenceEquals(c._gameObject, null))
                    c._gameObject._components.RemoveAll(x => ReferenceEquals(x, c));
                KillCoroutines();
                dirty = true;
            }
            else
                o._destroyed = true;
        }

        static void Compact()
        {
            if (!dirty)
                return;
            dirty = false;
            objects.RemoveAll(g => g._destroyed);
            updaters.RemoveAll(b => b._destroyed);
            fixedUpdaters.RemoveAll(b => b._destroyed);
            lateUpdaters.RemoveAll(b => b._destroyed);
            cameras.RemoveAll(c => c._destroyed);
            startQueue.RemoveAll(b => b._destroyed);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!ReferenceEquals(owner._gameObject, null) && (owner._destroyed || !owner._gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.routine, routine)))
                    co.done = true;
            }
        }

        static void KillCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                if (!co.done && !ReferenceEquals(co.owner, null) && co.owner._destroyed)
                    co.done = true;
            }
        }

        static void Step(Coroutine co)
        {
            depth++;
            try
            {
                while (!co.done)
                {
                    IEnumerator top = co.stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                        co.done = true;
                        break;
                    }
                    if (co.done)
                        break;
                    if (!moved)
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0)
                            co.done = true;
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator nested)
                    {
                        co.stack.Push(nested);
                        continue;
                    }
                    SetWait(co, y);
                    break;
                }
            }
            finally
            {
                depth--;
            }
            if (co.done)
            {
                foreach (Coroutine other in coroutines.ToArray())
                {
                    if (!other.done && other.waitKind == 3 && ReferenceEquals(other.waitOn, co))
                        Step(other);
                }
            }
        }

        static void SetWait(Coroutine co, object y)
        {
            co.waitOn = y;
            co.resumeFrame = EngineHost.FrameCount + 1;
            if (y is WaitForSeconds w)
            {
                co.waitKind = 1;
                co.resumeTime = time + w.seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.waitKind = 2;
                if (inFrame && !inEndOfFrame)
                    co.resumeFrame = EngineHost.FrameCount;
            }
            else if (y is Coroutine c && !c.done)
                co.waitKind = 3;
            else if (y is AsyncOperation)
                co.waitKind = 4;
            else
                co.waitKind = 0;
        }

        internal static void RunCoroutines()
        {
            coroutines.RemoveAll(c => c.done);
            if (coroutines.Count == 0)
                return;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                bool due;
                switch (co.waitKind)
                {
                    case 1:
                        due = co.resumeFrame <= EngineHost.FrameCount && time >= co.resumeTime - 1e-6;
                        break;
                    case 2:
                        due = false;
                        break;
                    case 3:
                        due = ((Coroutine)co.waitOn).done;
                        break;
                    case 4:
                        due = ((AsyncOperation)co.waitOn).isDone;
                        break;
                    default:
                        due = co.resumeFrame <= EngineHost.FrameCount;
                        break;
                }
                if (due)
                    Step(co);
            }
        }

        internal static void EndOfFrameCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.waitKind == 2 && co.resumeFrame <= EngineHost.FrameCount)
                    Step(co);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inFrame || depth > 0)
                pendingScene = name;
            else
                LoadNow(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            op.sceneName = name;
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            asyncOps.Add(op);
            return op;
        }

        internal static void ScenePhase()
        {
            if (pendingScene != null)
            {
                string n = pendingScene;
                pendingScene = null;
                LoadNow(n);
            }
            foreach (AsyncOperation op in asyncOps.ToArray())
            {
                op.steps++;
                // Progress climbs 0.3, 0.6 and 0.9 over three scene phases and holds at 0.9 while
                // activation is not allowed; Unity also holds at 0.9, but there the timing follows
                // the real load instead of a fixed count of phases.
                op.progress = op.steps >= 3 ? 0.9f : op.steps * 0.3f;
                if (op.allowSceneActivation && op.steps >= 3)
                {
                    asyncOps.Remove(op);
                    LoadNow(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go._destroyed && ReferenceEquals(go.transform._parent, null) && !go._dontDestroy)
                    DestroyNow(go);
            }
            Compact();
            building = true;
            try
            {
                scenes[name]();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                        Sync(mb);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                    c._destroyed = true;
            }
            objects.Clear();
            updaters.Clear();
            fixedUpdaters.Clear();
            lateUpdaters.Clear();
            cameras.Clear();
            startQueue.Clear();
            foreach (Coroutine co in coroutines)
                co.done = true;
            coroutines.Clear();
            destroys.Clear();
            asyncOps.Clear();
            pendingScene = null;
            building = false;
            depth = 0;
            time = 0;
            framesSinceReset = 0;
            dirty = false;
            Input.mousePosition = Vector3.zero;
            Input._touches = new Touch[0];
        }
    }
}
