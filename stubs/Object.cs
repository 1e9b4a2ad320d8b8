// A stand-in for the Unity engine: the object model of game objects, components, behaviours and
// transforms, as the game's scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Clones the object that original belongs to, with its children and components, public
        /// field values copied, into the scene; the clone is woken and its counterpart of original
        /// is returned.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component) original).gameObject;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, clones);

            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, clones);
                }
            }

            Host.Wake(copy, true);
            return clones[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            // The clone keeps the source's name, unlike Unity, which adds "(Clone)" to the name of
            // the instantiated object.
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.Attach(parent, source.transform);
            clones[source] = copy;
            clones[source.transform] = copy.transform;

            foreach (Component component in source.components)
            {
                if (component != source.transform)
                {
                    clones[component] = copy.Attach((Component) Activator.CreateInstance(component.GetType()));
                }
            }

            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, clones);
            }

            return copy;
        }

        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> clones)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Every public instance field is copied, whatever its type, and no private field
                // is, unlike Unity, which copies only serialized fields, including private ones
                // marked SerializeField, and skips field types it cannot serialize.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    Object clone;

                    // References into the cloned hierarchy point at the clones, as in Unity.
                    if (value is Object && clones.TryGetValue((Object) value, out clone))
                    {
                        value = clone;
                    }
                    else if (value is Array)
                    {
                        value = ((Array) value).Clone();
                    }

                    field.SetValue(copy, value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform) Attach(new Transform());
            Host.scene.Add(this);

            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Finds an active object of the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Host.scene)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }

            return null;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;

            // Components wait for their Awake until the object is first active.
            if (!wasActive && activeInHierarchy)
            {
                Host.Wake(this, true);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T) (object) component;
                }
            }

            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        /// <summary>
        /// A Transform type, such as RectTransform, takes the place of the object's transform.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component) Activator.CreateInstance(type);

            if (component is Transform)
            {
                components.Remove(transform);
                transform = (Transform) component;
            }

            Attach(component);
            Host.Wake(this, false);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        /// <summary>
        /// The AudioSource of the same object.
        /// </summary>
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator) Host.Send(this, methodName));
        }

        /// <summary>
        /// Calls the method after time seconds, then every repeatRate seconds, in scaled time.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        private IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);

            while (true)
            {
                Host.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        private Vector3 local;
        private Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        /// <summary>
        /// Children move and turn with their parent.
        /// </summary>
        public Vector3 position
        {
            // The parent's scale plays no part here, unlike Unity, where a scaled parent also
            // scales the child's offset in world space.
            get { return parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local; }
            set { local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value, null);
                position = p;
                rotation = r;
            }
        }

        /// <summary>
        /// Moves under parent keeping the local values, or taking those of source.
        /// </summary>
        internal void Attach(Transform parent, Transform source)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }

            parentTransform = parent;

            if (parent != null)
            {
                parent.children.Add(this);
            }

            if (source != null)
            {
                local = source.local;
                localRotation = source.localRotation;
                localScale = source.localScale;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Finds a child by name, or a descendant by a path such as "Canvas/healthBar".
        /// </summary>
        public Transform FindChild(string path)
        {
            Transform found = this;

            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.name == name);

                if (found == null)
                {
                    return null;
                }
            }

            return found;
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);

            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self);
        }
    }

    public class RectTransform : Transform
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, unlike Unity, where adding a component that carries this
        /// attribute also adds the required component when the object lacks it.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
