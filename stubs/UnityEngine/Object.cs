// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour
// (engine stand-in, not the engine): scripts' messages are called by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Acts at once here, sending OnDestroy immediately, whereas Unity's Destroy takes effect
        /// only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                if (component.gameObject.components.Remove(component)) Host.Send(component, "OnDestroy", null);
                return;
            }
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.parent = null;
                gameObject.DestroyTree();
            }
        }

        public static Object Instantiate(Object original)
        {
            var mesh = original as Mesh;
            if (mesh != null) return mesh.Copy();
            return ((GameObject)original).Copy(null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf = true;
        public Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Host.objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Searches inactive children too, whereas Unity's GetComponentInChildren skips inactive
        /// objects by default.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray()) Host.Send(component, methodName, value);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform) child.gameObject.DestroyTree();
            foreach (var component in components.ToArray()) Host.Send(component, "OnDestroy", null);
            components.Clear();
            Host.objects.Remove(this);
        }

        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the original's name, unlike Unity's Instantiate, which appends
            // "(Clone)".
            var copy = new GameObject(name);
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            if (parent != null) copy.transform.SetParentLocal(parent);
            foreach (var component in components)
            {
                if (component is Transform) continue;
                var added = (Component)Activator.CreateInstance(component.GetType());
                Host.CopyFields(component, added);
                added.gameObject = copy;
                copy.components.Add(added);
                Host.Send(added, "Awake", null);
            }
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.MoveNext();
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // World values just add the parent's, ignoring its rotation and scale, whereas Unity
            // rotates and scales the local offset into world space.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var worldPosition = position;
                var worldAngles = eulerAngles;
                SetParentLocal(value);
                position = worldPosition;
                eulerAngles = worldAngles;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform Find(string name)
        {
            // Matches direct children by name only; Unity's Find also takes a path through several
            // levels.
            return children.FirstOrDefault(child => child.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
