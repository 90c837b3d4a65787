// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, ScriptableObject, the serialization attributes). Not Unity: only what
// the game's scripts and the host call. The life cycle is driven by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyLater(obj, t);

        /// <summary>
        /// A target that is neither a Component nor a GameObject throws an InvalidCastException
        /// here, unlike Unity, which also accepts other objects such as assets.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.All<T>().FirstOrDefault(c => (c as Component)?.gameObject.activeSelf != false);

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept, woken;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (woken && activeSelf && component is MonoBehaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            // The name is copied once when the component is attached, so renaming either one later
            // leaves the other unchanged, unlike Unity, where a component's name is its
            // GameObject's name.
            component.name = name;
            components.Add(component);
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!woken) return;
            if (value) Engine.Activate(this);
            else
                foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList())
                    Engine.Call(behaviour, "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// Only this object's own components are searched, unlike Unity, which also searches its
        /// child objects.
        /// </summary>
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component)
        {
            component = gameObject.GetComponent<T>();
            return component != null;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A Transform holds only a position here, with no rotation, scale or parent, unlike
        /// Unity's Transform.
        /// </summary>
        public Vector3 position { get; set; }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour { awoken: true } behaviour && gameObject.activeSelf)
                    Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        CancellationTokenSource _destroyed;

        internal CancellationToken DestroyToken => (_destroyed ??= new CancellationTokenSource()).Token;
        internal void CancelOnDestroy() => _destroyed?.Cancel();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The new instance is named after its type, unlike Unity, which leaves a new
        /// ScriptableObject's name empty.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal long frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
