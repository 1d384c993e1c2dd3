/*
 * Career screen that shows the player's editable name and a table of statistics from the game
 * tracker. Each Show builds the table as prefab rows under a list object, and each Hide destroys
 * those rows. The player cohort decides whether match-based or round-based counters are listed.
 * The buttons send the state machine back to the main menu or on into a game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmevan.LevelViews {
    public class CarreerView : View<CarreerView> {

        [Header("Name")]
        [SerializeField] Text m_UserName;

        [Header("Carreer Stats")]
        [SerializeField] GameObject m_StatList = null;
        [SerializeField] GameObject m_StatPrefab = null;
        [SerializeField] List<StatItem> m_Stats = null;

        AdsManager m_AdsManager;
        GameTracker m_GameTracker;

        protected override void Awake() {
            base.Awake();

            // This replaces any list set in the Inspector, so the view starts with no tracked
            // rows.
            m_Stats = new List<StatItem>();

            m_GameTracker = SingletonMB<GameTracker>.Instance;
        }

        public void OnContinueButton() {
            m_FsmManager.ChangePhase(GamePhase.MAIN_MENU);
        }

        public void OnStartButton() {
            // The phase passes through MAIN_MENU before GAME, so main-menu phase listeners run
            // before the game phase starts.
            m_FsmManager.ChangePhase(GamePhase.MAIN_MENU);
            m_FsmManager.ChangePhase(GamePhase.GAME);
        }

        protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
            // Any phase other than CARREER hides the view, and hiding also destroys the stat rows.
            if (_Gamephase != GamePhase.CARREER)
                Hide();
            else
                Show();
        }

        public override void Hide() {
            ClearStatList();
            base.Hide();
        }

        public override void Show() {
            base.Show();

            m_UserName.text = SingletonMB<UserInfo>.Instance.Name;

            // add all stats to the table
			string cohortName = CyveBex.GetPlayerCohort();
			// The five listed cohorts get seven match-based rows; any other cohort gets eight
			// round-based rows, which include a total TACKLES row.
			switch(cohortName){
			case "With_AB_FourQuarters40s":
			case "With_AB_Tournament60s":
			case "With_AB_TournamentFourQuarters40s":
			case "With_AB_TournamentTwoQuarters60s":
			case "With_Control_V5":
					AddStat("MATCHES PLAYED", m_GameTracker.NbMatchPlayed);
					AddStat("WIN", m_GameTracker.NbMatchVictory);
					AddStat("WIN %", m_GameTracker.MatchWinRate);
					AddStat("BEST WIN STREAK", m_GameTracker.NbBestMatchWinStreak);
					AddStat("TOUCHDOWNS", m_GameTracker.NbTouchdowns);
					AddStat("TOUCHDOWNS / MATCH", m_GameTracker.NbTouchdownPerMatch);
					AddStat("TACKLES / MATCH", m_GameTracker.NbTacklePerMatch);

				break;
			default:
					AddStat("MATCHES PLAYED", m_GameTracker.NbRoundPlayed);
					AddStat("WIN", m_GameTracker.NbRoundVictory);
					AddStat("WIN %", m_GameTracker.RoundWinRate);
					AddStat("BEST WIN STREAK", m_GameTracker.NbBestRoundWinStreak);
					AddStat("TOUCHDOWNS", m_GameTracker.NbTouchdowns);
					AddStat("TOUCHDOWNS / MATCH", m_GameTracker.NbTouchdownPerRound);
					AddStat("TACKLES", m_GameTracker.NbTackles);
					AddStat("TACKLES / MATCH", m_GameTracker.NbTacklePerRound);
				break;
			}

        }

        void ClearStatList() {
            // Destroy takes effect at the end of the frame; the list is then replaced by an empty
            // one, so no references to the destroyed rows are kept.
            foreach (StatItem stat in m_Stats.ToArray()) {
                Destroy(stat.gameObject);
            }
            m_Stats = new List<StatItem>();
        }

        /// <summary>
        /// Each row is a new prefab instance parented under the stat list, so rows appear in the
        /// order they are added; the int and float overloads differ only in the SetValue overload
        /// they call.
        /// </summary>
        void AddStat(string _StatName, int _Value) {
            GameObject item = Instantiate(m_StatPrefab, m_StatList.transform);
            StatItem statItem = item.GetComponent<StatItem>();
            statItem.Name = _StatName;
            statItem.SetValue(_Value);
            m_Stats.Add(statItem);
        }

        void AddStat(string _StatName, float _Value) {
            GameObject item = Instantiate(m_StatPrefab, m_StatList.transform);
            StatItem statItem = item.GetComponent<StatItem>();
            statItem.Name = _StatName;
            statItem.SetValue(_Value);
            m_Stats.Add(statItem);
        }

        /// <summary>
        /// The new name goes straight into UserInfo, which is where Show reads it from.
        /// </summary>
        public void OnNameChanged(string _Name) {
            SingletonMB<UserInfo>.Instance.Name = _Name;
        }
    }
}
