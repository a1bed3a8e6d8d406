// Stand-in for the Unity engine runtime (Unity itself is not rebuilt here): objects, components,
// transforms and the life cycle that the game's scripts rely on. Host is the host's side of it,
// which the example drives: scenes, frames, input, clicks and physics contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.mDestroyed;

        /// <summary>
        /// A destroyed object is false and equal to null, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Host.Clone(original);

        /// <summary>
        /// Takes effect at the end of the frame, or once t seconds of scaled time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Host.sDestroys.Add((obj, Host.sTime + t));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool mActive = true;
        internal readonly List<Component> mComponents = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            mComponents.Add(transform);
            Host.sObjects.Add(this);
        }

        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            mActive = value;
            Host.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            mComponents.Add(component);
            Host.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => mComponents.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    /// <summary>
    /// World position is the parent's world position plus the local one; rotation and scale do not
    /// compose.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 world = position;
                mParent?.mChildren.Remove(this);
                mParent = value;
                value?.mChildren.Add(this);
                position = world;
                Host.Awaken(gameObject);
            }
        }

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent == null ? value : value - mParent.position;
        }

        public Transform GetChild(int index) => mChildren[index];
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles.x + eulers.x, rotation.eulerAngles.y + eulers.y, rotation.eulerAngles.z + eulers.z);
        public IEnumerator GetEnumerator() => mChildren.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool mAwoken, mStarted;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs to the first yield now; each "yield return null" then waits one frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Host.sCoroutines.Add((this, routine));
        }

        /// <summary>
        /// Calls the named method, private or not, after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.sInvokes.Add((this, methodName, Host.sTime + time));

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// The host's side: the example registers a builder per build index, runs frames and delivers
    /// input, clicks and contacts. Effects are printed to Out.
    /// </summary>
    public static class Host
    {
        public static TextWriter Out = Console.Out;
        public static float Horizontal;
        public static Vector3 Tilt;
        public static bool Quitting;

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> sCoroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> sInvokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object target, float due)> sDestroys = new List<(Object, float)>();
        internal static float sTime;
        internal static int sScene = -1, sNextScene = -1;
        internal static AsyncOperation sLoading;
        internal static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
        static readonly Dictionary<int, Action> sBuilders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static bool sBuilding;

        public static void Register(int buildIndex, Action build) => sBuilders[buildIndex] = build;

        public static List<GameObject> Roots => sObjects.Where(g => g.transform.parent == null).ToList();

        /// <summary>
        /// Finds an object, active or not, by its slash path from a root.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            Transform found = Roots.FirstOrDefault(g => g.name == names[0])?.transform;
            for (int i = 1; i < names.Length && found != null; i++)
                found = found.mChildren.FirstOrDefault(c => c.name == names[i]);
            return found?.gameObject;
        }

        /// <summary>
        /// The key is down during the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => sPressed.Add(key);

        public static void Click(UI.Button button)
        {
            if (button.isActiveAndEnabled)
                button.onClick.Invoke();
        }

        /// <summary>
        /// Sends OnTriggerEnter, OnTriggerExit or OnCollisionEnter to the receiver's behaviours,
        /// from the other object's first enabled trigger, or for a collision its first enabled
        /// solid collider. An inactive object or one without such a collider makes no contact.
        /// </summary>
        public static void Contact(GameObject receiver, GameObject other, string message)
        {
            bool collision = message == "OnCollisionEnter";
            Collider collider = other.GetComponents<Collider>().FirstOrDefault(c => c.enabled && c.isTrigger != collision);
            if (collider == null || !other.activeInHierarchy)
                return;
            object argument = collision ? new Collision { gameObject = other } : collider;
            foreach (MonoBehaviour behaviour in receiver.GetComponents<MonoBehaviour>())
                Call(behaviour, message, argument);
        }

        /// <summary>
        /// One frame in Unity's order: Start where due, Update, coroutines, due invokes,
        /// LateUpdate, animators with OnAnimatorIK, due destroys, then a pending scene switch.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            sTime += Time.deltaTime;
            (sDown, sPressed) = (sPressed, sDown);

            bool started;
            do
            {
                started = false;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.mStarted))
                    if (b.isActiveAndEnabled)
                    {
                        b.mStarted = started = true;
                        Call(b, "Start");
                    }
            } while (started);

            Each("Update");
            foreach (var c in sCoroutines.ToList())
                if (!c.owner || !c.routine.MoveNext())
                    sCoroutines.Remove(c);
            foreach (var i in sInvokes.Where(i => i.due <= sTime).ToList())
            {
                sInvokes.Remove(i);
                if (i.owner)
                    Call(i.owner, i.method);
            }
            Each("LateUpdate");
            foreach (Animator animator in sObjects.SelectMany(g => g.GetComponents<Animator>()).ToList())
                if (animator.isActiveAndEnabled)
                    animator.Tick();
            foreach (var d in sDestroys.Where(d => d.due <= sTime).ToList())
            {
                sDestroys.Remove(d);
                DestroyNow(d.target);
            }
            sDown.Clear();

            if (sLoading != null)
            {
                if (sLoading.progress < 0.9f)
                    sLoading.progress = 0.9f;
                else if (sLoading.allowSceneActivation)
                    sNextScene = sLoading.mScene;
            }
            if (sNextScene >= 0)
                Switch();
        }

        static List<MonoBehaviour> Behaviours() => sObjects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.mStarted && b.isActiveAndEnabled)
                    Call(b, method);
        }

        internal static void Call(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!sMethods.TryGetValue((type, method), out MethodInfo info))
                sMethods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Awake, once, for every behaviour of an object that is active in the hierarchy, and its
        /// children; held back while a scene is being built.
        /// </summary>
        internal static void Awaken(GameObject g)
        {
            if (sBuilding || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => !b.mAwoken))
            {
                b.mAwoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in g.transform)
                Awaken(child.gameObject);
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform)
                    DestroyNow(child.gameObject);
                g.mComponents.ForEach(c => c.mDestroyed = true);
                g.transform.mParent?.mChildren.Remove(g.transform);
                sObjects.Remove(g);
            }
            else if (target is Component c)
                c.gameObject.mComponents.Remove(c);
            target.mDestroyed = true;
        }

        static void Switch()
        {
            int index = sNextScene;
            sNextScene = -1;
            sLoading = null;
            Roots.ForEach(DestroyNow);
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            sScene = index;
            Debug.Log("scene loaded: " + index);
            sBuilding = true;
            sBuilders[index]();
            sBuilding = false;
            Roots.ForEach(Awaken);
        }

        /// <summary>
        /// Copies the hierarchy with its components; fields that point into the copied hierarchy
        /// point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            foreach (object component in map.Values.ToList())
                if (component is Component c && !(c is Transform))
                    Remap(c, map, typeof(Component));
            Awaken(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, mActive = source.mActive };
            g.transform.mParent = parent;
            parent?.mChildren.Add(g.transform);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            g.transform.rotation = source.transform.rotation;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.mComponents.Where(c => !(c is Transform)))
            {
                var copy = (Component)sMemberwiseClone.Invoke(c, null);
                copy.gameObject = g;
                if (copy is Behaviour b)
                    b.mAwoken = b.mStarted = false;
                g.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, g.transform, map);
            return g;
        }

        static void Remap(object target, Dictionary<object, object> map, Type stop)
        {
            for (Type t = target.GetType(); t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Map(f.GetValue(target), f.FieldType, map));
        }

        /// <summary>
        /// Arrays, lists and nested serializable objects are copied, not shared.
        /// </summary>
        static object Map(object value, Type type, Dictionary<object, object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Map(array.GetValue(i), null, map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                    copy.Add(Map(item, null, map));
                return copy;
            }
            if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = value == null ? Activator.CreateInstance(type) : sMemberwiseClone.Invoke(value, null);
                Remap(copy, map, typeof(object));
                return copy;
            }
            return value;
        }
    }
}
