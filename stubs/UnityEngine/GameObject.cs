// Stand-in for the Unity engine's GameObject: not the engine. Holds the components (the Transform first),
// the active flag and the scene the object lives in; sends Awake/OnEnable/OnDisable as the object's
// active state in the hierarchy changes, and finds components (interfaces too) on itself, its children
// and its parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_WasActive;      // active in hierarchy, as last told to the components
        [NonSerialized] internal bool m_Constructing;   // being built by Instantiate: no messages yet
        [NonSerialized] internal int m_Scene;
        [NonSerialized] internal readonly int m_Seq;

        /// <summary>
        /// Any string is accepted here; Unity throws when a tag is set that is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here; Unity allows only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        /// <summary>
        /// Unity also has a constructor that takes component types to add; this stub does not.
        /// </summary>
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string _Name, bool _Rect, bool _Constructing)
        {
            name = _Name;
            m_Constructing = _Constructing;
            m_Scene = EngineLoop.CreationScene;
            m_Seq = EngineLoop.Register(this);
            Attach(_Rect ? new RectTransform() : new Transform());
            if (!_Constructing)
                RefreshActive();
        }

        public Transform transform => (Transform)m_Components[0];

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.m_ActiveSelf)
                        return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        // Calls the method on every MonoBehaviour of this object that has it; an error when none has.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && Component.FindMethod(c.GetType(), methodName) != null)
                {
                    received = true;
                    c.Send(methodName, value);
                }
            }
            // A receiver is always required here: Unity's SendMessageOptions.DontRequireReceiver,
            // which skips this error, has no counterpart in this stub.
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void Attach(Component _Component)
        {
            _Component.m_GameObject = this;
            m_Components.Add(_Component);
        }

        // Sends Awake/OnEnable or OnDisable to this subtree where its active state has changed.
        internal void RefreshActive()
        {
            if (m_Constructing || m_Scene == EngineLoop.c_PrefabScene || EngineLoop.Holding)
                return;
            bool active = activeInHierarchy;
            if (active != m_WasActive)
            {
                m_WasActive = active;
                foreach (Component c in m_Components.ToArray())
                {
                    if (active)
                        c.BecameActive();
                    else
                        c.BecameInactive();
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.RefreshActive();
        }

        internal void SetScene(int _Scene)
        {
            m_Scene = _Scene;
            foreach (Transform child in transform.m_Children)
                child.gameObject.SetScene(_Scene);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
                return transform is RectTransform || componentType == typeof(Transform) ? transform : transform.ToRect();
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            var component = (Component)Construct(componentType);
            Attach(component);
            if (m_WasActive && !m_Constructing && !EngineLoop.Holding)
                component.BecameActive();
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T found)
                    return found;
            return default;
        }

        void Collect<T>(List<T> _List, bool _IncludeInactive)
        {
            if (!_IncludeInactive && !activeInHierarchy)
                return;
            foreach (Component c in m_Components)
                if (c is T t)
                    _List.Add(t);
            foreach (Transform child in transform.m_Children)
                child.gameObject.Collect(_List, _IncludeInactive);
        }
    }
}
