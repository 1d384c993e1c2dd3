using UnityEngine;

namespace Dalmevan.LevelViews
{
    /// <summary>
    /// A screen shown by enabling its Canvas; the object itself stays active, so it keeps hearing
    /// phase changes and running coroutines while hidden. Every phase hides it unless a subclass
    /// shows it.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class View<T> : SingletonMB<T> where T : MonoBehaviour
    {
        protected FSMManager m_FsmManager;
        protected bool m_Visible;

        protected virtual void Awake()
        {
            m_FsmManager = SingletonMB<FSMManager>.Instance;
            m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
        }

        protected virtual void OnGamePhaseChanged(GamePhase _Gamephase)
        {
            Hide();
        }

        public virtual void Show()
        {
            SetVisible(true);
        }

        public virtual void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool _Visible)
        {
            m_Visible = _Visible;
            GetComponent<Canvas>().enabled = _Visible;
        }

        /// <summary>
        /// Seconds as minutes and seconds, 90 giving 1:30.
        /// </summary>
        public static string ToMinutes(int _Seconds)
        {
            return _Seconds / 60 + ":" + (_Seconds % 60).ToString("00");
        }
    }
}
