// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour, ScriptableObject and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destruction here takes effect at once, inside the call, unlike Unity, which delays it
        /// until after the current Update loop; a ScriptableObject passed here is left as it is,
        /// where Unity would destroy it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Host.StopCoroutines(co => co.owner == c);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.kept = true;
        }

        /// <summary>A copy of a GameObject with copies of its components, their field values and its children.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied in this stub: a Component throws an invalid cast,
            // unlike Unity, which clones the component's GameObject and returns the matching
            // component.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.AwakeAll();
            return (T)(Object)copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, inWorld;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            transform = (Transform)Attach(transformType);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) Attach(type);
            Host.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => inWorld && activeInHierarchy;

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Host.StopCoroutines(co => !co.owner.gameObject.activeInHierarchy);
            else AwakeAll();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The object itself first, then its children.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInChildren skips
            // inactive objects by default.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(typeof(T));
            if (live) Host.Awake(component);
            return component;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindWithTag(string tag) => Host.Objects.FirstOrDefault(go => go.live && go.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        /// <summary>Calls the named method on every MonoBehaviour of this object, enabled or not, whatever its access.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Host.Call(behaviour, methodName, value);
        }

        Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void AwakeAll()
        {
            if (!live) return;
            foreach (Component component in components.ToList()) Host.Awake(component);
            foreach (Transform child in transform.children.ToList()) child.gameObject.AwakeAll();
        }

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            inWorld = false;
            foreach (Component component in components) component.destroyed = true;
            Host.StopCoroutines(co => co.owner.gameObject == this);
            foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.SetParent(parent);
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component clone = copy.Attach(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(clone, field.GetValue(component));
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
