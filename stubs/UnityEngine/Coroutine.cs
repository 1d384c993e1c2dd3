// Stand-in for the Unity engine's coroutines and wait types: not the engine. A coroutine steps its
// enumerator on the stand-in's frame loop: yield null (or any other value) resumes the next frame after
// Update, WaitForSeconds in scaled time, WaitForSecondsRealtime in unscaled time, WaitForEndOfFrame at the
// frame's end, a nested IEnumerator or Coroutine when that one ends.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unity's version derives from CustomYieldInstruction and so is an IEnumerator; this one is a
    /// plain object, so Coroutine.Step handles it in its own case instead of running it as a nested
    /// routine.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, EndOfFrame, Child, Done }

        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        internal Wait m_Wait;
        int m_Frame;
        float m_Until;
        bool m_Realtime;
        Coroutine m_Waiter;

        internal Coroutine(MonoBehaviour _Owner, IEnumerator _Routine)
        {
            m_Owner = _Owner;
            m_Routine = _Routine;
        }

        internal bool Ready(Wait _Phase)
        {
            if (m_Wait != _Phase)
                return false;
            if (_Phase == Wait.EndOfFrame)
                return true;
            return Time.frameCount > m_Frame && (m_Realtime ? Time.unscaledTime : Time.time) >= m_Until;
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (m_Wait == Wait.Done)
                return;
            if (!more)
            {
                Stop();
                if (m_Waiter != null && m_Waiter.m_Wait == Wait.Child)
                    m_Waiter.Step();
                return;
            }
            object current = m_Routine.Current;
            m_Frame = Time.frameCount;
            m_Until = 0f;
            m_Realtime = false;
            m_Wait = Wait.Frame;
            switch (current)
            {
                case WaitForSeconds w:
                    m_Until = Time.time + w.m_Seconds;
                    break;
                case WaitForSecondsRealtime w:
                    m_Until = Time.unscaledTime + w.waitTime;
                    m_Realtime = true;
                    break;
                case WaitForEndOfFrame _:
                    m_Wait = Wait.EndOfFrame;
                    break;
                case IEnumerator nested:
                    WaitFor(m_Owner.StartCoroutine(nested));
                    break;
                case Coroutine child:
                    WaitFor(child);
                    break;
            }
        }

        void WaitFor(Coroutine _Child)
        {
            if (_Child == null || _Child.m_Wait == Wait.Done)
                return;
            _Child.m_Waiter = this;
            m_Wait = Wait.Child;
        }

        internal void Stop()
        {
            m_Wait = Wait.Done;
            EngineLoop.s_Coroutines.Remove(this);
        }
    }
}
