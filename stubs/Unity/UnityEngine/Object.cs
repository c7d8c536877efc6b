// A plain stand-in for the Unity engine, not Unity: its objects, components and the frame loop that a host drives.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, position);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Later(t, null, () => Engine.Remove(obj));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.Roots.Add(transform);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Frame and for the object to be active in the hierarchy;
            // Unity runs it at once inside AddComponent, Instantiate or SetActive(true).
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Fresh.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.Active(Engine.Roots).FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Active(new[] { transform }).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// A shallow copy, so references into the copied hierarchy still lead to the originals;
        /// Unity's Instantiate remaps them to the copies.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        private Transform _parent;
        public readonly List<Transform> children = new();
        /// <summary>
        /// One stored position: moving a parent leaves its children where they were, while Unity
        /// moves them with it.
        /// </summary>
        public Vector3 position;
        internal List<Transform> siblings => _parent?.children ?? Engine.Roots;

        public Transform parent
        {
            get => _parent;
            set
            {
                siblings.Remove(this);
                _parent = value;
                siblings.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Later(time, this, () => Engine.Call(this, methodName));

        public void StartCoroutine(string methodName) =>
            Engine.Run(() => Engine.Step(this, (IEnumerator)GetType().GetMethod(methodName, Engine.Methods).Invoke(this, null)));
    }

    /// <summary>The frame loop, driven by the host: one Frame call is one frame.</summary>
    public static class Engine
    {
        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<Transform> Roots = new();
        /// <summary>Builders of the scenes that LoadScene can load, by scene name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly List<Component> Fresh = new();
        internal static readonly HashSet<string> Keys = new();
        internal static string nextScene;
        private static readonly List<(float at, MonoBehaviour owner, Action act)> timed = new();
        public static float time { get; private set; }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void Press(string key) => Keys.Add(key);

        /// <summary>Runs one frame after advancing the clock by the seconds given.</summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            var fresh = Fresh.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
            Fresh.RemoveAll(fresh.Contains);
            fresh.ForEach(c => Call(c, "Awake"));
            // Start runs on disabled behaviours too; Unity delays it until they are enabled.
            fresh.ForEach(c => Call(c, "Start"));
            foreach (var b in Active(Roots).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.enabled && !b.destroyed) Call(b, "Update");
            var due = timed.Where(t => t.at <= time).ToList();
            timed.RemoveAll(due.Contains);
            foreach (var t in due)
                if (t.owner == null || !t.owner.destroyed) Run(t.act);
            Keys.Clear();
            if (nextScene == null) return;
            Roots.ToList().ForEach(t => Remove(t.gameObject));
            timed.Clear();
            Fresh.Clear();
            var scene = nextScene;
            nextScene = null;
            Scenes[scene]();
        }

        /// <summary>Active GameObjects under the given transforms, depth-first in order.</summary>
        public static IEnumerable<GameObject> Active(IEnumerable<Transform> transforms)
        {
            foreach (var t in transforms.ToList())
            {
                if (!t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                foreach (var g in Active(t.children)) yield return g;
            }
        }

        internal static void Later(float seconds, MonoBehaviour owner, Action act) => timed.Add((time + seconds, owner, act));
        internal static void Call(object target, string method) => Run(() => target.GetType().GetMethod(method, Methods)?.Invoke(target, null));

        internal static void Run(Action act)
        {
            try { act(); }
            catch (Exception e) { Debug.LogError((e as TargetInvocationException)?.InnerException ?? e); }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // Yields other than WaitForSeconds wait no time, so a coroutine started in Start or
            // Update can resume in that same frame, and deactivating its object does not stop it;
            // Unity waits a frame and stops it.
            if (routine.MoveNext())
                Later((routine.Current as WaitForSeconds)?.seconds ?? 0, owner, () => Step(owner, routine));
        }

        internal static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                g.transform.siblings.Remove(g.transform);
                foreach (var c in Descendants(g.transform)) End(c);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                End(c);
            }
        }

        /// <summary>Marks a component destroyed; one that had its Awake gets OnDestroy, as in Unity.</summary>
        private static void End(Component c)
        {
            if (!c.destroyed && !Fresh.Contains(c)) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        private static IEnumerable<Component> Descendants(Transform t) =>
            t.gameObject.components.Concat(t.children.SelectMany(Descendants));

        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Copy(source, parent);
            copy.name += "(Clone)";
            copy.transform.position = position ?? copy.transform.position;
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        private static GameObject Copy(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = source.transform.position;
            foreach (var c in source.components.Skip(1))
            {
                var n = c.Copy();
                n.gameObject = copy;
                copy.components.Add(n);
                Fresh.Add(n);
            }
            foreach (var t in source.transform.children.ToList()) Copy(t.gameObject, copy.transform);
            return copy;
        }
    }
}
