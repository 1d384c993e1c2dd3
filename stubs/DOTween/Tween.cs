// Stand-in for DOTween (DG.Tweening): not the package. Tweens that really move their value over
// the engine stand-in's frames, with the eases, delay and update types that src calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutElastic,
    }

    public enum UpdateType
    {
        Normal,
        Manual,
    }

    /// <summary>
    /// Waits its delay, then runs; DOTween drops it once Advance reports it complete.
    /// </summary>
    public abstract class Tween
    {
        internal float m_Wait;
        internal Ease m_Ease = Ease.OutQuad;
        internal UpdateType m_UpdateType = UpdateType.Normal;
        internal bool m_IsIndependentUpdate;

        /// <summary>
        /// Returns the time left over once complete (zero or more), else a negative number.
        /// </summary>
        internal float Advance(float _Delta)
        {
            m_Wait -= _Delta;
            if (m_Wait > 0f)
            {
                return -1f;
            }
            float run = -m_Wait;
            m_Wait = 0f;
            return Run(run);
        }

        protected abstract float Run(float _Delta);
    }

    /// <summary>
    /// Moves one value of its target: m_Begin reads the start value when the tween starts and returns
    /// the setter that takes the eased progress. A destroyed target ends the tween silently.
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly UnityEngine.Object m_Target;
        private readonly float m_Duration;
        private readonly Func<Action<float>> m_Begin;
        private Action<float> m_Set;
        private float m_Time;

        internal Tweener(UnityEngine.Object _Target, float _Duration, Func<Action<float>> _Begin)
        {
            m_Target = _Target;
            m_Duration = _Duration;
            m_Begin = _Begin;
        }

        protected override float Run(float _Delta)
        {
            if (m_Target == null)
            {
                return _Delta;
            }
            if (m_Set == null)
            {
                m_Set = m_Begin();
            }
            m_Time += _Delta;
            m_Set(m_Time < m_Duration ? Evaluate(m_Ease, m_Time / m_Duration) : 1f);
            return m_Time - m_Duration;
        }

        private static float Evaluate(Ease _Ease, float _T)
        {
            switch (_Ease)
            {
                case Ease.Linear:
                    return _T;
                case Ease.InOutElastic:
                    // Exponentially damped sine, period 0.45, mirrored about the middle.
                    float s = _T * 2f - 1f;
                    float wave = MathF.Sin((s - 0.1125f) * 2f * MathF.PI / 0.45f);
                    return s < 0f ? -0.5f * MathF.Pow(2f, 10f * s) * wave : 0.5f * MathF.Pow(2f, -10f * s) * wave + 1f;
                default:
                    return _T * (2f - _T);
            }
        }
    }

    /// <summary>
    /// Plays its tweens one after another, on its own update settings: those of the tweens appended
    /// to it are ignored.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();

        public Sequence Append(Tween _Tween)
        {
            DOTween.m_Tweens.Remove(_Tween);
            m_Tweens.Add(_Tween);
            return this;
        }

        protected override float Run(float _Delta)
        {
            while (m_Tweens.Count > 0)
            {
                _Delta = m_Tweens[0].Advance(_Delta);
                if (_Delta < 0f)
                {
                    return _Delta;
                }
                m_Tweens.RemoveAt(0);
            }
            return _Delta;
        }
    }
}
