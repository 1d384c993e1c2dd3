// Stand-in for DOTween (DG.Tweening): not the package. Keeps the live tweens and runs them each
// frame from a hidden runner object, and through ManualUpdate for UpdateType.Manual.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> m_Tweens = new List<Tween>();
        private static TweenRunner m_Runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static void ManualUpdate(float _DeltaTime, float _UnscaledDeltaTime)
        {
            Step(UpdateType.Manual, _DeltaTime, _UnscaledDeltaTime);
        }

        internal static T Add<T>(T _Tween) where T : Tween
        {
            if (m_Runner == null)
            {
                // First tween, or the runner went with the world (an engine reset): start afresh.
                m_Tweens.Clear();
                GameObject runner = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                m_Runner = runner.AddComponent<TweenRunner>();
            }
            m_Tweens.Add(_Tween);
            return _Tween;
        }

        internal static void Step(UpdateType _UpdateType, float _DeltaTime, float _UnscaledDeltaTime)
        {
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (tween.m_UpdateType == _UpdateType && tween.Advance(tween.m_IsIndependentUpdate ? _UnscaledDeltaTime : _DeltaTime) >= 0f)
                {
                    m_Tweens.Remove(tween);
                }
            }
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform _Target, float _EndValue, float _Duration)
        {
            return DOTween.Add(new Tweener(_Target, _Duration, () =>
            {
                float from = _Target.position.x;
                return _T =>
                {
                    Vector3 position = _Target.position;
                    position.x = from + (_EndValue - from) * _T;
                    _Target.position = position;
                };
            }));
        }

        public static Tweener DOLocalMove(this Transform _Target, Vector3 _EndValue, float _Duration)
        {
            return DOTween.Add(new Tweener(_Target, _Duration, () =>
            {
                Vector3 from = _Target.localPosition;
                return _T => _Target.localPosition = from + (_EndValue - from) * _T;
            }));
        }

        public static Tweener DOFillAmount(this Image _Target, float _EndValue, float _Duration)
        {
            return DOTween.Add(new Tweener(_Target, _Duration, () =>
            {
                float from = _Target.fillAmount;
                return _T => _Target.fillAmount = from + (_EndValue - from) * _T;
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose settings methods return a null or killed tween unchanged, these
        /// four have no such check, so a null tween throws NullReferenceException here.
        /// </summary>
        public static T SetDelay<T>(this T _Tween, float _Delay) where T : Tween
        {
            _Tween.m_Wait = _Delay;
            return _Tween;
        }

        public static T SetEase<T>(this T _Tween, Ease _Ease) where T : Tween
        {
            _Tween.m_Ease = _Ease;
            return _Tween;
        }

        /// <summary>
        /// Leaves the tween's update type as it was; DOTween's SetUpdate(bool) also sets it to the
        /// default update type.
        /// </summary>
        public static T SetUpdate<T>(this T _Tween, bool _IsIndependentUpdate) where T : Tween
        {
            _Tween.m_IsIndependentUpdate = _IsIndependentUpdate;
            return _Tween;
        }

        public static T SetUpdate<T>(this T _Tween, UpdateType _UpdateType, bool _IsIndependentUpdate) where T : Tween
        {
            _Tween.m_UpdateType = _UpdateType;
            _Tween.m_IsIndependentUpdate = _IsIndependentUpdate;
            return _Tween;
        }
    }
}
