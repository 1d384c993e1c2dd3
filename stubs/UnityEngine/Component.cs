// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: not the engine. Sends the
// lifecycle messages (found by reflection, private ones too) and runs Invoke/InvokeRepeating timers and
// coroutines on the stand-in's frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnabledSent;   // OnEnable sent, OnDisable not yet
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly int m_Seq = EngineLoop.NextSeq();

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        internal virtual bool IsEnabled => true;

        internal void BecameActive()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
            }
            if (IsEnabled && !m_EnabledSent && !m_Destroyed)
            {
                m_EnabledSent = true;
                Send("OnEnable");
            }
        }

        internal void BecameInactive()
        {
            if (m_EnabledSent)
            {
                m_EnabledSent = false;
                Send("OnDisable");
            }
            (this as MonoBehaviour)?.StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type _Type, string _Name)
        {
            if (s_Messages.TryGetValue((_Type, _Name), out MethodInfo m))
                return m;
            for (Type t = _Type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == _Name && !candidate.ContainsGenericParameters && (m == null || candidate.GetParameters().Length > 0))
                        m = candidate;
            return s_Messages[(_Type, _Name)] = m;
        }

        // Sends a message to this component if it is a MonoBehaviour that has the method; an exception is
        // logged, as the engine does, and the frame goes on.
        internal void Send(string _Name, object _Arg = null)
        {
            if (!(this is MonoBehaviour))
                return;
            MethodInfo m = FindMethod(GetType(), _Name);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { _Arg });
                if (result is IEnumerator routine)
                    ((MonoBehaviour)this).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        internal override bool IsEnabled => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.m_WasActive || EngineLoop.Holding)
                    return;
                if (value)
                    BecameActive();
                else if (m_EnabledSent)
                {
                    m_EnabledSent = false;
                    Send("OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // ---- Invoke ----

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Only the IEnumerator form exists here; Unity's StartCoroutine also accepts a method
            // name.
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineLoop.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Only a Coroutine handle can be stopped here; Unity's StopCoroutine also accepts the
        /// IEnumerator or a method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_Coroutines.ToArray())
                if (c.m_Owner == this)
                    c.Stop();
        }
    }
}
