// Stand-in for the engine's object model (UnityEngine): objects, game objects and components,
// prefab copies and deferred destruction. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original);
            copy.transform.parentTransform = parent;
            parent.children.Add(copy.transform);
            // Awake runs on every behaviour of the copy even when it is inactive, whereas Unity
            // waits until the object becomes active.
            Awake(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original);
            // The rotation argument is ignored here; Unity applies it to the copy.
            copy.transform.localPosition = position;
            Awake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj, float seconds = 0)
        {
            Engine.destroys.Add((obj, Time.time + seconds));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // Newest first, so an object that replaces one being destroyed this frame is found first.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only the first component of T on each object is returned, unlike Unity, which
            // returns every one.
            return Enumerable.Reverse(Engine.objects).Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).OfType<T>().ToArray();
        }

        // Copies the object with its children and components; references to objects inside the
        // copy, also in lists and arrays, are pointed at their copies.
        static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            Collect(original, map);
            foreach (Object copy in map.Values)
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, Remap(field.GetValue(copy), map));
                }
                if (copy is MonoBehaviour behaviour)
                    behaviour.started = false;
                if (copy is GameObject go)
                    Engine.objects.Add(go);
            }
            GameObject root = (GameObject)map[original];
            root.transform.parentTransform = null;
            return root;
        }

        static void Collect(GameObject go, Dictionary<Object, Object> map)
        {
            map[go] = (Object)go.MemberwiseClone();
            foreach (Component component in go.components)
                map[component] = (Object)component.MemberwiseClone();
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, map);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is IList list)
            {
                IList copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                for (int i = 0; i < copy.Count; i++)
                    copy[i] = Remap(copy[i], map);
                return copy;
            }
            return value;
        }

        static void Awake(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>())
                behaviour.Call("Awake");
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable runs, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here, while Unity skips them unless asked to include
            // inactive ones.
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // Positions only: no rotation or scale maths.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        // The engine finds its messages (Awake, Start, Update, Invoke's) by name, private ones too.
        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
