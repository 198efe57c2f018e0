// Stand-in for the Unity player loop: frames, Awake/Start/Update/LateUpdate, coroutines, scene loads,
// Instantiate and Destroy. The host (example/ or a test) registers scene builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        static bool makingPrefab;
        static string pendingScene;
        static AsyncOperation pendingLoad;
        internal static double clock;
        public static int frameCount;
        public static bool quit;

        internal static void Register(GameObject go)
        {
            if (makingPrefab) go.prefab = true;
            else objects.Add(go);
        }

        /// <summary>Builds objects outside the scene: they get no messages until cloned.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            makingPrefab = true;
            try { return build(); } finally { makingPrefab = false; }
        }

        public static void NextFrame(Action action) { later.Add(action); }

        internal static AsyncOperation Load(string scene)
        {
            pendingScene = scene;
            return pendingLoad = new AsyncOperation();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            // Time.deltaTime is always FrameTime scaled by Time.timeScale here, unlike Unity,
            // where it follows the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            if (pendingScene != null) LoadPending();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            Broadcast("Update");
            List<Action> due = later;
            later = new List<Action>();
            foreach (Action a in due) Guard(a);
            foreach (Coroutine c in coroutines.ToList()) Step(c);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            // Physics steps here after Update and the coroutines, unlike Unity, which runs its
            // physics step in the fixed-update loop before Update.
            Physics.Step(Time.deltaTime);
            Broadcast("LateUpdate");
            foreach (var d in destroys.Where(d => d.Value <= clock + 1e-6).ToList())
            {
                destroys.Remove(d);
                Kill(d.Key);
            }
            Input.pressed = KeyCode.None;
        }

        /// <summary>Only started, active and enabled behaviours get the per-frame messages.</summary>
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void LoadPending()
        {
            string scene = pendingScene;
            AsyncOperation op = pendingLoad;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Kill(go);
            Debug.Log("Scene: " + scene);
            building++;
            try { scenes[scene](); } finally { building--; }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) AwakeTree(go);
            op.isDone = true;
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken || building > 0 || c.gameObject.prefab) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || building > 0) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        /// <summary>Calls a message by name, whatever its access; an exception is printed and the frame goes on.</summary>
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => l.Contains(".cs:")) ?? "";
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + where.Trim());
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e) { Report(e); return false; }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null) c.until = clock + w.seconds;
            return true;
        }

        static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
            if (c.frame == frameCount) return;
            AsyncOperation op = c.wait as AsyncOperation;
            Coroutine inner = c.wait as Coroutine;
            bool ready = op != null ? op.isDone
                : inner != null ? !coroutines.Contains(inner)
                : !(c.wait is WaitForSeconds) || clock + 1e-4 >= c.until;
            if (ready && !Advance(c)) coroutines.Remove(c);
        }

        internal static GameObject Owner(Object obj)
        {
            Component c = obj as Component;
            return c != null ? c.gameObject : obj as GameObject;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add(new KeyValuePair<Object, double>(obj, clock + t));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                Gone(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            // Destroying sends only OnDestroy here, unlike Unity, which first sends OnDisable to
            // the active, enabled scripts being destroyed.
            foreach (Component c in go.components) Gone(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Gone(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken) Send(b, "OnDestroy");
            c.destroyed = true;
        }

        internal static Object Clone(Object original)
        {
            Material mat = original as Material;
            if (mat != null) return new Material(mat);
            GameObject source = Owner(original);
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = Copy(source, null, map);
            foreach (var pair in map)
            {
                Component c = pair.Value as Component;
                if (c == null || c is Transform) continue;
                // Every instance field is copied here, private and non-serialized ones included,
                // unlike Unity's Instantiate, which copies only serialized fields.
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(pair.Key);
                        Object o = v as Object, mapped;
                        if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) v = mapped;
                        // Each Material held in a field becomes a new copy here, unlike Unity's
                        // Instantiate, whose clones share the original's material assets.
                        if (v is Material) v = new Material((Material)v);
                        if (f.Name != "awoken" && f.Name != "started") f.SetValue(c, v);
                    }
            }
            building--;
            AwakeTree(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = source.active;
            go.transform.SetParent(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            RectTransform rect = source.transform as RectTransform;
            if (rect != null) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }
}
