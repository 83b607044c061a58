// Stand-in for the Unity engine (UnityEngine): objects, components and the transform hierarchy,
// with only the members that the game's scripts call. Nothing is drawn; EngineLoop runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Copies the whole object with its children and components. Fields of the copies that
        /// referred to an object or component inside the original now refer to its copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Object clone in map.Values)
            {
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object target && map.TryGetValue(target, out Object replacement))
                        {
                            field.SetValue(clone, replacement);
                        }
                    }
                }
            }
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            // In this stub only a whole object is handled and it leaves the scene at once; a
            // component passed here stays attached, unlike Unity, which removes it.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                gameObject.Forget();
            }
        }

        /// <summary>
        /// This does nothing in this stub; Unity keeps the object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every object of the scene, in the order it was made.</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        private readonly Transform transformComponent;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, while Unity gives a new object a
            // plain Transform.
            transformComponent = new RectTransform();
            Attach(transformComponent);
            all.Add(this);
        }

        /// <summary>Copy of original and its children; map takes each original to its copy.</summary>
        internal GameObject(GameObject original, Dictionary<Object, Object> map)
        {
            name = original.name;
            active = original.active;
            map[original] = this;
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.Clone();
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                Attach(copy);
                map[component] = copy;
            }
            transformComponent = (Transform)components[0];
            transformComponent.parentTransform = null;
            transformComponent.children = new List<Transform>();
            all.Add(this);
            foreach (Transform child in original.transform.children)
            {
                new GameObject(child.gameObject, map).transform.SetParent(transformComponent, false);
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // This stub only stores the flag; Unity also calls OnEnable or OnDisable on the
            // object's behaviours.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Searches this object, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                if (child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void Forget()
        {
            all.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Forget();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>Searches this object, then each parent up to the root.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the routine up to its first yield; EngineLoop goes on with it.</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            EngineLoop.Resume(routine);
        }
    }

    /// <summary>Yielded by a coroutine to go on after the frame has rendered.</summary>
    public class WaitForEndOfFrame
    {
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        /// <summary>World position: the parents' positions added up (scale and rotation aside).</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>Adds this as the last child of newParent; worldPositionStays keeps its world position.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Clamp(index, 0, parentTransform.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
