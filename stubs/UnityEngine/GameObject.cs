// Stand-in for UnityEngine.GameObject: a named node of the scene with its components, tag, layer
// and active state; found by name, path or tag among the live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfState = true;
        internal bool keptOnLoad;

        /// <summary>
        /// The tag is a plain field in this stub, so any string is kept, while Unity throws an
        /// exception when a tag that is not defined in its tag list is set.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and refuses any other value with
        /// an error.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            EngineHost.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (register) EngineHost.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { ThrowIfDestroyed(); return (Transform)components[0]; } }

        public bool activeSelf { get { return activeSelfState; } }

        public bool activeInHierarchy
        {
            get { return activeSelfState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (value == activeSelfState) return;
            bool was = activeInHierarchy;
            activeSelfState = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }

        public Component GetComponent(Type type)
        {
            ThrowIfDestroyed();
            foreach (Component c in components) if (type.IsInstanceOfType(c) && c) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            ThrowIfDestroyed();
            foreach (Component c in components) if (c.GetType().Name == type && c) return c;
            return null;
        }

        /// <summary>
        /// No destroyed check is made here, unlike GetComponent above, so a destroyed object still
        /// lists its live components, whereas Unity raises an error for such a call on a destroyed
        /// object.
        /// </summary>
        public Component[] GetComponents(Type type)
        {
            var found = new List<Component>();
            foreach (Component c in components) if (type.IsInstanceOfType(c) && c) found.Add(c);
            Array typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Component[])typed;
        }

        public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform)
            {
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            Array typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Component[])typed;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return (T[])GetComponentsInChildren(typeof(T), includeInactive);
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform) child.gameObject.CollectInChildren(type, includeInactive, found);
        }

        public Component AddComponent(Type type)
        {
            ThrowIfDestroyed();
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            EngineHost.SendMessage(this, methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        /// Finds an active object by name, or by a path of names from a root ("Sounds/Music").
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.AllGameObjects())
            {
                if (go.name != path[0] || go.transform.parent != null && name.StartsWith("/")) continue;
                if (path.Length == 1)
                {
                    if (go.activeInHierarchy) return go;
                    continue;
                }
                Transform t = go.transform.Find(string.Join("/", path, 1, path.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
        /// throws an exception for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in EngineHost.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
