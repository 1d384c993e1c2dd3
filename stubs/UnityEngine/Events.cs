// Stand-in for the Unity engine's UnityEngine.Events: not the engine. UnityAction delegates and UnityEvents
// that really call their listeners: first the persistent ones (those the editor sets; Instantiate copies them,
// with their targets inside the copy remapped), then the runtime ones, which a copy starts without.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        [NonSerialized] readonly List<TAction> m_Listeners = new List<TAction>();
        [SerializeField] List<TAction> m_PersistentCalls = new List<TAction>();

        public void AddPersistentListener(TAction call) => m_PersistentCalls.Add(call);

        public void AddListener(TAction call) => m_Listeners.Add(call);

        protected TAction[] Listeners => m_PersistentCalls.Concat(m_Listeners).ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction a in Listeners)
                a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Listeners)
                a(arg0);
        }
    }
}
