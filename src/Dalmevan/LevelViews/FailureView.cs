/*
 * Failure screen, visible only in the FAILURE phase, where it shows the game-result sub-view and
 * the continue button; any other phase hides both. Continue hands control to the ads manager's
 * after-game step. The rewarded-video button asks the ads manager for a video and passes the
 * FAILURE phase.
 */
using Dalmevan.LevelViews;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmevan.LevelViews {
    public class FailureView : View<FailureView> {

        public GameObject m_ContinueButton;
        public GameResultSubView m_GameResultSubView;

        [HideInInspector] public StatsDisplayer m_StatsDisplayer;

        private Managers.GameManager m_GameManager;
        private PlayerManager m_PlayerManager;
        private AdsManager m_AdsManager;

        protected override void Awake() {
            base.Awake();
            m_GameManager = SingletonMB<Managers.GameManager>.Instance;
            m_PlayerManager = SingletonMB<PlayerManager>.Instance;
            m_AdsManager = SingletonMB<AdsManager>.Instance;
            // Takes the first StatsDisplayer found on this object or its children.
            m_StatsDisplayer = GetComponentInChildren<StatsDisplayer>();
            LogChildNames(this.transform);
        }
        public void OnContinueButton() {
          
                m_AdsManager.AfterGame();
        }

        public void OnShowRV() {
            m_AdsManager.ShowRV(GamePhase.FAILURE);
        }

        protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
            if (_Gamephase == GamePhase.FAILURE)
                Show(_Gamephase);
            else
                Hide();
        }

        public void Show(GamePhase _Phase) {
            base.Show();
            m_GameResultSubView.Show();
            m_ContinueButton.SetActive(true);
        }

        public override void Hide() {
            base.Hide();
            m_GameResultSubView.Hide();
            m_ContinueButton.SetActive(false);
        }
        /// <summary>
        /// Walks the hierarchy depth first and logs the parent and child names for every
        /// descendant.
        /// </summary>
        private void LogChildNames(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
                LogChildNames(parent.GetChild(i));
            }


        }
    }
}
