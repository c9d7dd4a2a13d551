// Stand-in for the Unity engine's object model and player loop: objects, components, scripts'
// messages, coroutines, Instantiate and scene loading. Nothing is rendered and there is no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)PlayerLoop.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)PlayerLoop.Clone(original, position, rotation);

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued. A Component or other Object passed here is left in
            // place, unlike Unity, which also removes a destroyed component from its GameObject.
            if (obj is GameObject go && !PlayerLoop.toDestroy.Contains(go)) PlayerLoop.toDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, keep;
        public string tag = "Untagged";

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A UI object is made with typeof(RectTransform) among its component types.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (register && !PlayerLoop.makingPrefabs)
            {
                live = true;
                PlayerLoop.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && live && !PlayerLoop.building && activeInHierarchy) PlayerLoop.Enable(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object first, then its children depth first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public bool CompareTag(string other) => tag == other;

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
            => PlayerLoop.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            PlayerLoop.ActiveChanged(this, was);
        }

        /// <summary>Calls the named method on each script of the object, private ones too.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Scripts on inactive objects get the message too, and a missing method is passed over
            // silently. Unity sends nothing to inactive objects and by default logs an error when
            // no script has the method.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                PlayerLoop.Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field. Changing it after the script is on sends no OnEnable or OnDisable
        /// and does not stop Update, unlike Unity, where setting enabled does both at once.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The object's state is not checked, so a routine starts even on an inactive object,
            // unlike Unity, which refuses to start it there.
            var c = new Coroutine { owner = this, routine = routine };
            PlayerLoop.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => ReferenceEquals(c.owner, this))) c.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => PlayerLoop.invokes.Add(new PlayerLoop.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the object. No Awake or OnEnable is sent, unlike Unity, which calls
        /// both on a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float wakeTime;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal bool async;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// The host's side of the stand-in: one call to Frame runs a frame with a fixed time step.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        public static float frameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static bool building, makingPrefabs;
        internal static AsyncOperation pendingLoad;
        internal static int activeScene = -1;

        /// <summary>Objects made inside make are prefabs: in no scene, never started or updated.</summary>
        public static void MakePrefabs(Action make)
        {
            makingPrefabs = true;
            try { make(); } finally { makingPrefabs = false; }
        }

        /// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingLoad = null;
            activeScene = -1;
            Time.Reset();
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        static void RunFrame()
        {
            Time.Advance(frameTime);
            if (pendingLoad != null)
            {
                if (pendingLoad.async && pendingLoad.progress < 0.9f) pendingLoad.progress = 0.9f;
                else LoadScene(pendingLoad);
            }

            foreach (MonoBehaviour mb in Scripts())
                if (!mb.started && mb.isOn)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            // No FixedUpdate or collision message is ever sent here, unlike Unity.
            Message("Update");
            // No other yielded value passes this test or the end-of-frame one, so the routine
            // waits for good. This covers a nested Coroutine, an AsyncOperation or a number. Unity
            // waits for the coroutine or load to finish, and resumes after one frame for other
            // values.
            ResumeCoroutines(c => c.waiting == null ? c.frame < Time.frameCount : c.waiting is WaitForSeconds && Time.time >= c.wakeTime);
            foreach (Invoke inv in invokes.ToList())
            {
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                if (Time.time < inv.next || !inv.owner.isOn) continue;
                inv.next += inv.rate;
                Send(inv.owner, inv.method);
            }
            Message("LateUpdate");
            GUI.drawn.Clear();
            // This is sent once a frame, unlike Unity, which calls OnGUI once per GUI event, such
            // as layout and repaint.
            Message("OnGUI");
            ResumeCoroutines(c => c.waiting is WaitForEndOfFrame);

            foreach (GameObject go in toDestroy.ToList()) DestroyNow(go);
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        static List<MonoBehaviour> Scripts()
            => objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Message(string method)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && mb.isOn) Send(mb, method);
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner == null) coroutines.Remove(c);
                else if (ready(c)) Step(c);
            }
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext() || c.done) return;
            c.waiting = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.waiting is WaitForSeconds w) c.wakeTime = Time.time + w.seconds;
            coroutines.Add(c);
        }

        internal static void LoadScene(AsyncOperation op)
        {
            pendingLoad = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep && !o.destroyed).ToList())
                DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            activeScene = op.sceneIndex;

            int first = objects.Count;
            building = true;
            try { SceneManager.scenes[op.sceneIndex](); } finally { building = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.activeInHierarchy) EnableScripts(go);
            op.progress = 1f;
            op.isDone = true;
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.isOn && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.isOn = true;
                Send(mb, "OnEnable");
            }
        }

        static void EnableScripts(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (go.activeInHierarchy) Enable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.live || building || go.destroyed || wasActive == go.activeInHierarchy) return;
            if (wasActive) Disable(go);
            else Activate(go);
        }

        static void Activate(GameObject go)
        {
            EnableScripts(go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.isOn)
                {
                    mb.isOn = false;
                    Send(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Disable(go);
            go.transform.SetParentRaw(null);
            // No OnDestroy is sent to the scripts, unlike Unity, which calls it on destruction.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
        }

        /// <summary>Calls a script's method by name at any access level.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = null;
            for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= args.Length);
            if (method == null) return;
            try
            {
                // A message method that returns IEnumerator, such as Start, is called and its
                // result dropped, so its body never runs. Unity runs such a method as a coroutine.
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // The exception leaves Send and Frame and ends the frame, unlike Unity, which logs
                // it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Copies a GameObject hierarchy with its components. Fields pointing inside the copied
        /// hierarchy point to the copy; the copy joins the running scene.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);

            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Join(copy);
            if (!building && copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, false) { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, and the stand-in's own.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            Assembly engine = typeof(Component).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engine)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            // Lists and serializable class instances are shared with the original, not copied,
            // unlike Unity, which gives the clone its own copies.
            return value;
        }

        static void Join(GameObject go)
        {
            go.live = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children) Join(child.gameObject);
        }
    }
}
