// Stand-in for the Unity engine (UnityEngine): objects, components, the life cycle, coroutines,
// cloning and the player loop, run on simulated time. The class Engine is the stand-in's own
// handle for the program that hosts the game (Unity's player): it runs frames and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        /// <summary>As in Unity, the object goes at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.pendingDestroy.Contains(obj))
                Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// Does nothing in this stub, whereas Unity marks the object so that it survives the
        /// loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.gameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type == typeof(GameObject))
                    return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            // Every object gets a RectTransform as its transform here, whereas Unity gives a plain
            // Transform to objects outside a canvas.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// SetActive here runs only Awake through Engine.Awaken. No OnEnable or OnDisable is ever
        /// sent, whereas Unity calls them when an object becomes active or inactive in the
        /// hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive && !value)
                Engine.OnDeactivated(this);
            else if (value)
                Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
                Engine.Awaken(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Animator)
                Engine.animators.Add((Animator)c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.components.Where(c => c is T && !c.destroyed).Cast<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, list);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so turning it on or off sends no OnEnable or OnDisable,
        /// unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this && c.root == routine).ToArray())
                co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this).ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Engine.Send(this, methodName)));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// A root object always gives 0 here, whereas Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return parent == null ? 0 : parent.children.IndexOf(this); }

        public Vector3 position
        {
            // Adds the parents' local positions only, ignoring their rotation and scale. Unity
            // applies the parent's full transform. For example, a parent at (10, 0, 0) with scale
            // 2 and a child at local (1, 0, 0) gives (11, 0, 0) here.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
            if (gameObject.activeInHierarchy)
                Engine.Awaken(gameObject);
        }

        public void SetAsFirstSibling() { Move(0); }
        public void SetAsLastSibling() { Move(parent == null ? 0 : parent.children.Count - 1); }
        private void Move(int index)
        {
            // Root objects keep their order here, whereas Unity moves them among the scene's root
            // objects.
            if (parent == null)
                return;
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>Stretched to the parent (full-screen) when anchorMin is (0, 0) and anchorMax (1, 1).</summary>
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Always centred on the pivot and sized from sizeDelta alone. In Unity the rect also
        /// depends on the pivot, and with stretched anchors its size also comes from the parent's
        /// rect.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
        public Vector2 anchoredPosition
        {
            // Simply the local position here, whereas Unity measures anchoredPosition from the
            // anchor reference point, so the two differ whenever the anchors or pivot are not
            // centred.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> waiting;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        /// <summary>Runs the routine until its next wait; nested IEnumerators run in place.</summary>
        internal void Step()
        {
            try
            {
                while (!done && stack.Count > 0)
                {
                    if (waiting != null && waiting())
                        return;
                    waiting = null;
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator && !(y is CustomYieldInstruction))
                    {
                        stack.Push((IEnumerator)y);
                        continue;
                    }
                    waiting = WaitFor(y);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Stop();
        }

        private static Func<bool> WaitFor(object y)
        {
            int frame = Time.frameCount;
            if (y is WaitForSeconds)
            {
                float end = Time.time + ((WaitForSeconds)y).seconds;
                return () => Time.time < end - 0.0001f;
            }
            if (y is Coroutine)
                return () => !((Coroutine)y).done;
            if (y is CustomYieldInstruction)
                return () => ((CustomYieldInstruction)y).keepWaiting;
            return () => Time.frameCount == frame;
        }
    }

    /// <summary>
    /// The stand-in's player: keeps every object, runs a frame (Start, Update, coroutines,
    /// Invoke, animators, tweens) on a fixed time step, and delivers taps, keys, focus and quit.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Every line the game logged, in order (Debug, OpenURL, the phone's stand-ins).</summary>
        public static readonly List<string> log = new List<string>();
        public static bool quitRequested { get; internal set; }

        /// <summary>Forgets every object and all state, as a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            gameObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            animators.Clear();
            pendingDestroy.Clear();
            keysDown.Clear();
            log.Clear();
            quitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            Random.rng = new System.Random(0);
            PlayerPrefs.Unload();
            Resources.cache.Clear();
            DG.Tweening.DOTween.KillAll();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null)
                        mb.StartCoroutine(routine);
                }
            }
            // Only Start and Update are sent in a frame. LateUpdate and FixedUpdate, which Unity
            // calls every frame or physics step, are never sent by this stub.
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                    Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done)
                    co.Step();
            foreach (KeyValuePair<float, Action> inv in invokes.ToArray())
            {
                if (inv.Key <= Time.time + 0.0001f)
                {
                    invokes.Remove(inv);
                    Guard(inv.Value);
                }
            }
            foreach (Animator anim in animators.ToArray())
                if (!anim.destroyed && anim.isActiveAndEnabled)
                    anim.Tick(Time.deltaTime);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            keysDown.Clear();
            foreach (Object obj in pendingDestroy.ToArray())
                DestroyNow(obj);
            pendingDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !quitRequested; i++)
                Frame();
        }

        /// <summary>Holds the key down for the next frame, so Input.GetKeyDown sees it once.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>
        /// A finger on the object: pointer down, up and click, each to the nearest object up the
        /// hierarchy that handles it, as the event system does. Refused (false) when the object is
        /// inactive, a CanvasGroup above it blocks raycasts, or a full-screen raycast target (a
        /// Graphic on stretched anchors) is drawn over it, later in hierarchy order.
        /// </summary>
        public static bool Tap(GameObject target)
        {
            if (Object.IsNull(target) || !target.activeInHierarchy || !Raycastable(target))
                return false;
            if (gameObjects.Any(go => go.activeInHierarchy && IsFullScreenTarget(go) && DrawnBefore(target.transform, go.transform)))
                return false;
            PointerEventData data = new PointerEventData();
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            return true;
        }

        private static bool Raycastable(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }

        private static bool IsFullScreenTarget(GameObject go)
        {
            RectTransform rect = go.transform as RectTransform;
            UI.Graphic graphic = go.GetComponent<UI.Graphic>();
            return rect != null && rect.anchorMin == Vector2.zero && rect.anchorMax == Vector2.one
                && graphic != null && graphic.enabled && graphic.raycastTarget && Raycastable(go);
        }

        /// <summary>Whether a is drawn before b: the canvas draws parents before children, siblings in order.</summary>
        private static bool DrawnBefore(Transform a, Transform b)
        {
            List<int> pa = DrawPath(a), pb = DrawPath(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
                if (pa[i] != pb[i])
                    return pa[i] < pb[i];
            return pa.Count < pb.Count;
        }

        private static List<int> DrawPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t.parent != null; t = t.parent)
                path.Insert(0, t.GetSiblingIndex());
            path.Insert(0, gameObjects.IndexOf(t.gameObject));
            return path;
        }

        private static void Execute<T>(GameObject target, Action<T> send)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.components.Where(c => c is T && !(c is Behaviour && !((Behaviour)c).enabled)).Cast<T>().ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (T h in handlers)
                    Guard(() => send(h));
                return;
            }
        }

        public static void SetFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        internal static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.gameObject.activeInHierarchy && !mb.destroyed)
                    Send(mb, method, args);
        }

        internal static MonoBehaviour[] Behaviours()
        {
            return gameObjects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>Calls a message method (public or not) when the component has it; exceptions are logged.</summary>
        internal static object Send(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
                return null;
            object result = null;
            Guard(() => result = m.Invoke(target, args));
            return result;
        }

        internal static MethodInfo FindMethod(Type type, string method, int argCount)
        {
            string key = type.FullName + "." + method + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Awake, once, for every component that is now active in the hierarchy.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        internal static void OnDeactivated(GameObject go)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner.gameObject == go).ToArray())
                co.Stop();
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active)
                    OnDeactivated(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform is silently ignored here, whereas Unity refuses it and
                // logs an error.
                if (c is Transform)
                    return;
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                    Send(c, "OnDestroy");
                foreach (Coroutine co in coroutines.Where(x => x.owner == c).ToArray())
                    co.Stop();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyNow(c);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            go.transform.destroyed = true;
            go.destroyed = true;
            gameObjects.Remove(go);
        }
    }

    /// <summary>
    /// Object.Instantiate: a deep copy of the object and its children. Like Unity, each component
    /// gets the values of its serialized fields (public or [SerializeField]); references to
    /// objects inside the copied hierarchy, event listeners included, point at their copies.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is GameObject)
                    ((GameObject)pair.Value).active = ((GameObject)pair.Key).active;
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            Engine.Awaken(copy);
            return (Object)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized && IsSerializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        private static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || type.IsPrimitive || type.IsEnum)
                return value;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is UnityEventBase)
                return ((UnityEventBase)value).CloneWith(map);
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    dst.SetValue(CopyValue(src.GetValue(i), type.GetElementType(), map), i);
                return dst;
            }
            if (value is IList)
            {
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    dst.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return dst;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
                return value;
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
