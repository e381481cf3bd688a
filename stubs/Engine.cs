// Stand-in for Unity's player loop: scenes registered by the start program, life-cycle messages,
// frames (physics messages, Update, coroutines), 2D trigger/collision messages without forces,
// and the static services the game calls (Time, Input, SceneManager, Application, Debug, Handheld, Screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        internal static bool building;

        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }
        // Exceptions thrown by the game's messages: logged and counted, as Unity's console does.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

        // A prefab: an object that is in no scene; it never wakes or updates.
        public static GameObject Prefab(string name, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in roots.ToArray())
                if (!kept.Contains(root)) Destroy(root);
            roots.RemoveAll(r => !kept.Contains(r));
            coroutines.RemoveAll(c => !c.owner.go.Live);
            building = true;
            try { scenes[sceneName](); }
            finally { building = false; }
            SceneName = sceneName;
            foreach (GameObject root in roots.ToArray())
                if (root.active) Wake(root);
        }

        internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

        // Clears everything, the kept objects too: a new run of the game.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Destroy(root);
            roots.Clear();
            kept.Clear();
            coroutines.Clear();
            touching.Clear();
            Errors.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.time = 0;
            Input.Clear();
            Handheld.Vibrations = 0;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>
        /// Marks the object and its whole subtree destroyed at once and sends at most OnDisable,
        /// through Sleep. No OnDestroy is sent here, while Unity sends OnDestroy to the scripts of
        /// a destroyed object that had been active.
        /// </summary>
        static void Destroy(GameObject go)
        {
            if (go.Live) Sleep(go);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Destroy(child.gameObject);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) AddLive(root, list);
            return list;
        }
        // Every object of the scenes, inactive ones too.
        public static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) AddAll(root, list);
            return list;
        }
        static void AddAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) AddAll(child.gameObject, list);
        }

        static void AddLive(GameObject go, List<GameObject> list)
        {
            if (!go.active || go.destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) AddLive(child.gameObject, list);
        }

        internal static T FindLive<T>() where T : Component
        {
            foreach (GameObject go in LiveObjects())
            {
                T c = go.GetComponent<T>();
                if (c != null && (!(c is Behaviour) || (c as Behaviour).enabled)) return c;
            }
            return null;
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.Live;
            if (live && !wasLive) Wake(go);
            else if (wasLive && !live) Sleep(go);
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (c is ParticleSystem) ((ParticleSystem)c).startTime = Time.time;
                if (mb == null) continue;
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.enabled && !mb.isOn && go.Live) Enable(mb, true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && go.Live) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                coroutines.RemoveAll(co => co.owner == mb);
                if (mb.isOn) Enable(mb, false);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Sleep(child.gameObject);
        }

        internal static void Enable(MonoBehaviour mb, bool on)
        {
            mb.isOn = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        // Instantiate: serialized fields copied, references (and wired handlers) into the copied hierarchy pointed at the copies.
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject clone = CloneTree(source, null, map, made);
            clone.name = source.name + "(Clone)";
            foreach (GameObject go in made)
                foreach (Component c in go.components) FixReferences(c, map);
            roots.Add(clone);
            if (clone.Live) Wake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            Transform t = source.transform is RectTransform ? new RectTransform() : new Transform();
            GameObject go = new GameObject(source.name, t);
            go.tag = source.tag;
            go.active = source.active;
            t.CopyLocal(source.transform);
            if (t is RectTransform) ((RectTransform)t).CopySize((RectTransform)source.transform);
            map[source] = go;
            map[source.transform] = t;
            made.Add(go);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy;
                if (c is MonoBehaviour)
                {
                    copy = (Component)Activator.CreateInstance(c.GetType());
                    foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(copy, f.GetValue(c));
                    ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                }
                else copy = c.Copy();
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map, made);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        /// <summary>
        /// Fields of custom classes or structs count as not serialized, so Instantiate leaves them
        /// at their initial values; Unity copies fields of types marked Serializable.
        /// </summary>
        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.Namespace == "UnityEngine" && type.IsValueType;
        }

        static void FixReferences(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    Object o = value as Object;
                    Object mapped;
                    if (o != null && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                    else if (value is Delegate && ((Delegate)value).Target is Object && map.TryGetValue((Object)((Delegate)value).Target, out mapped))
                        f.SetValue(c, Delegate.CreateDelegate(f.FieldType, mapped, ((Delegate)value).Method));
                    else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)((Array)value).Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object && map.TryGetValue((Object)copy.GetValue(i), out mapped)) copy.SetValue(mapped, i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                            copy.Add(item is Object && map.TryGetValue((Object)item, out mapped) ? mapped : item);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    object current = top.Current;
                    if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
                    WaitForSeconds wait = current as WaitForSeconds;
                    // Any yield other than a nested routine or WaitForSeconds resumes on the next
                    // coroutine pass, which follows Update; WaitForEndOfFrame and
                    // WaitForFixedUpdate are included in this. Unity resumes those two later in
                    // the same frame and after the next physics step. WaitForSeconds(0.5f) yielded
                    // at time 2 resumes on the first pass at time 2.5 or later.
                    co.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
                    return;
                }
            }
            catch (Exception e) { Report(e); co.stack.Clear(); }
            coroutines.Remove(co);
        }

        // One frame: Start, physics messages, Update, coroutines, then a requested scene load.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && mb.enabled && mb.go.Live) { mb.started = true; Send(mb, "Start"); }
            // Physics runs once per frame on that frame's step, and neither FixedUpdate nor
            // LateUpdate is ever sent; Unity runs FixedUpdate on its own fixed timestep and
            // LateUpdate after Update.
            Physics();
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && mb.enabled && mb.go.Live) Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && Time.time >= co.resumeAt) Advance(co);
            Input.EndFrame();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        /// <summary>
        /// Nothing moves and no Rigidbody2D is needed: two enabled colliders on different live
        /// objects get their enter messages once, when they start to overlap. Unity wants a
        /// rigidbody on one side and also sends Stay messages and OnCollisionExit2D, none of which
        /// is sent here; only trigger pairs get an exit message.
        /// </summary>
        static void Physics()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.components)
                    if (c is Collider2D && ((Collider2D)c).enabled) colliders.Add((Collider2D)c);
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].go != colliders[j].go && Overlap(colliders[i], colliders[j]))
                        now[Key(colliders[i], colliders[j])] = new[] { colliders[i], colliders[j] };
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
            {
                if (touching.ContainsKey(pair.Key)) continue;
                Collider2D a = pair.Value[0], b = pair.Value[1];
                if (a.isTrigger || b.isTrigger) { Message(a, "OnTriggerEnter2D", b); Message(b, "OnTriggerEnter2D", a); }
                else { Message(a, "OnCollisionEnter2D", new Collision2D(b)); Message(b, "OnCollisionEnter2D", new Collision2D(a)); }
            }
            foreach (KeyValuePair<long, Collider2D[]> pair in touching)
            {
                Collider2D a = pair.Value[0], b = pair.Value[1];
                if (!now.ContainsKey(pair.Key) && (a.isTrigger || b.isTrigger)) { Message(a, "OnTriggerExit2D", b); Message(b, "OnTriggerExit2D", a); }
            }
            touching = now;
        }

        static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        static void Message(Collider2D target, string message, object arg)
        {
            foreach (Component c in target.go.components.ToArray())
                if (c is MonoBehaviour && target.go.Live) Send((MonoBehaviour)c, message, arg);
        }

        /// <summary>
        /// Only a circle with a circle or a circle with a box can touch; two boxes never overlap
        /// here, unlike in Unity.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            if (ca != null && cb != null)
                return Vector3.Distance(ca.transform.position, cb.transform.position) <= ca.WorldRadius + cb.WorldRadius;
            if (ca == null && cb == null) return false;
            CircleCollider2D circle = ca ?? cb;
            BoxCollider2D box = (ca == null ? a : b) as BoxCollider2D;
            if (box == null) return false;
            Transform bt = box.transform;
            Vector3 scale = bt.lossyScale;
            Vector3 local = Quaternion.Inverse(bt.rotation) * (circle.transform.position - bt.position);
            float hx = Math.Abs(box.size.x * scale.x) / 2, hy = Math.Abs(box.size.y * scale.y) / 2;
            float dx = local.x - Math.Max(-hx, Math.Min(hx, local.x));
            float dy = local.y - Math.Max(-hy, Math.Min(hy, local.y));
            float r = circle.WorldRadius;
            return dx * dx + dy * dy <= r * r;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 screen; Unity reports the real window or display size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        // Where saves go: the PERSISTENT_DATA_PATH setting, else a folder under the user's local data.
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BarBall");
        public static void Quit() { Engine.QuitRequested = true; }
    }

    // No device here: a vibration is only counted.
    public static class Handheld
    {
        public static int Vibrations { get; internal set; }
        public static void Vibrate() { Vibrations++; }
    }

    /// <summary>
    /// Six keys numbered 0 to 5 in this order; Unity's KeyCode has many more, with other numbers,
    /// Escape being 27 there.
    /// </summary>
    public enum KeyCode { Escape, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    // Input as the start program sets it for each frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked, so the other buttons always read false; Unity reports the
        /// right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void KeyDown(KeyCode key) { down.Add(key); held.Add(key); }
        public static void KeyUp(KeyCode key) { up.Add(key); held.Remove(key); }
        public static void Mouse(TouchPhase phase, Vector3 position)
        {
            mousePosition = position;
            mouseDown = phase == TouchPhase.Began;
            mouseUp = phase == TouchPhase.Ended;
            mouseHeld = !mouseUp;
        }
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            touches.RemoveAll(t => t.fingerId == fingerId);
            touches.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = mouseUp = false;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++)
            {
                Touch t = touches[i];
                t.phase = TouchPhase.Stationary;
                touches[i] = t;
            }
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            touches.Clear();
            mouseHeld = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the load takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
