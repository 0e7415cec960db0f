// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, scripts and their
// messages, plainly, with only the members that the scripts and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>false for null or destroyed.</summary>
        public static implicit operator bool(Object o)
        {
            // Only this conversion treats a destroyed object as gone: Object has no == overload
            // here, so a destroyed object still compares unequal to null, unlike Unity, where ==
            // null is true for it.
            return (object)o != null && !o.destroyed;
        }

        public static void Destroy(Object o)
        {
            // Destruction takes effect at once, children and components included, unlike Unity,
            // which waits until the end of the current frame's update.
            if ((object)o != null)
                o.DestroyNow();
        }

        /// <summary>
        /// Copies the template's object with its children and components, fields copied and pointed at the copies,
        /// placed at position and rotation. Given a component, returns its counterpart in the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in map.Values.Where(o => o is Component && !(o is Transform)))
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(o) is Object value && map.TryGetValue(value, out Object counterpart))
                            field.SetValue(o, counterpart);
            return map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and the
                // remapping in Instantiate covers all of them, unlike Unity, whose Instantiate
                // copies only serialized fields.
                var clone = (Component)component.MemberwiseClone();
                clone.Copied();
                copy.components.Add(clone);
                map[component] = clone;
            }
            return copy;
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A RectTransform among the types becomes the object's transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            foreach (Type type in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool active
        {
            get => activeSelf;
            set => SetActive(value);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity's
            // SetActive, which calls them on the object's scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        /// <summary>This object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// Calls the method of that name on each script of this object and of its active children. A method
        /// without a parameter is called even when a value is given; no receiver is no error.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value);
            foreach (Transform child in transform.children.ToList().Where(c => c.gameObject.activeSelf))
                child.gameObject.BroadcastMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            Engine.objects.Remove(this);
            transform.Attach(null);
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(string type) => gameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);

        /// <summary>Gives a copy made by Instantiate state of its own where a field copy would share it.</summary>
        internal virtual void Copied()
        {
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            // The world position and rotation are kept, but localScale is left as it was, unlike
            // Unity, which also adjusts the scale to keep the world size.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // The parent's localScale plays no part here, unlike Unity, where a parent's scale
            // stretches its child's offset.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value.Normalized() : Quaternion.Inverse(parentTransform.rotation) * value.Normalized();
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal void CopyLocal(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>Runs the routine up to its first yield now, and on from there in the frames after.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.Step())
                coroutines.Add(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        internal override void Copied()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private double resumeAt;
        private int frame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>Whether it is due in this frame: in a later frame than its last step, once its wait is over.</summary>
        internal bool Due => frame < Engine.frame && Engine.clock >= resumeAt;

        /// <summary>Runs to the next yield; false when the routine has ended.</summary>
        internal bool Step()
        {
            frame = Engine.frame;
            if (!routine.MoveNext())
                return false;
            // Any other yielded value, a Coroutine or a nested IEnumerator included, waits only
            // until the next frame, unlike Unity, which waits for a yielded coroutine to finish.
            resumeAt = Engine.clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    /// <summary>Waits in scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
