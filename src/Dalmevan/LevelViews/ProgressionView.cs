/*
 * In-match HUD shown during the KICKOFF phase, with team names, rank icons, scores, score
 * backgrounds, the game-mode status text and the match clock with its countdown effects. Show
 * refreshes the mode text and paints each score background in that team's dark colour. The other
 * public methods overwrite single fields each time they are called. Two debug labels show the AI
 * team name and the user's skill level only when the debug flag is set in the Inspector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.LevelViews;

namespace Dalmevan.LevelViews {
    public class ProgressionView : View<ProgressionView> {
        public TextMeshProUGUI m_Time;
        public TextMeshProUGUI m_GameModeText;

        [Header("Team A")]
        public TextMeshProUGUI m_NameTeamA;
        public TextMeshProUGUI m_ScoreTeamA;
        public Image m_ScoreBackgroundTeamA;
        public Image m_RankTeamA;

        [Header("Team B")]
        public TextMeshProUGUI m_NameTeamB;
        public TextMeshProUGUI m_ScoreTeamB;
        public Image m_ScoreBackgroundTeamB;
        public Image m_RankTeamB;
        
        [Header("Countdown")]
        [SerializeField] Animator m_TimeAnimator = null;
        [SerializeField] Animator m_TimeAlertAnimator = null;
        [SerializeField] Sprite[] m_CountdownSprites = null;
        [SerializeField] Image m_CountDownImage = null;

        private PlayerManager m_PlayerManager;
        private GameModeManager m_GameModeManager;
        private Managers.GameManager m_GameManager;

        /// <summary>
        /// When the flag is false, both debug labels receive empty text instead of their values.
        /// </summary>
        [Header("Debug Info")]
        [SerializeField]
        private bool m_IsDebugInfoDisplayed = false;

        [SerializeField]
        private Text m_IaLevel;

        [SerializeField]
        private Text m_UserLevel;

        protected override void Awake() {
            base.Awake();
            m_PlayerManager = SingletonMB<PlayerManager>.Instance;
            m_GameModeManager = SingletonMB<GameModeManager>.Instance;
            m_GameManager = SingletonMB<Managers.GameManager>.Instance;
        }

        /// <summary>
        /// Any team value other than Team.A writes to Team B's score.
        /// </summary>
        public void SetTeamScore(Team _Team, int _Score) {
            if (_Team == Team.A)
                m_ScoreTeamA.text = _Score.ToString();
            else
                m_ScoreTeamB.text = _Score.ToString();
        }

        protected override void OnGamePhaseChanged(GamePhase _Gamephase) {
            if (_Gamephase == GamePhase.KICKOFF)
                Show();
            else
                Hide();
        }

        public override void Show() {
            base.Show();

            UpdateGameModeText();

            SetTeamColorTo(Team.A, m_PlayerManager.m_TeamAInfos.ColorData.m_TeamDarkColor);
            SetTeamColorTo(Team.B, m_PlayerManager.m_TeamBInfos.ColorData.m_TeamDarkColor);
        }

        public void DisplayBanner(Team _Team, Sprite _Rank, string _Name) {
            switch (_Team) {
                case Team.A:
                    m_NameTeamA.text = _Name;
                    m_RankTeamA.sprite = _Rank;
                    break;
                case Team.B:
                    m_NameTeamB.text = _Name;
                    m_RankTeamB.sprite = _Rank;
                    break;
            }
        }

        public void DisplayDebugInfo(TeamData _TeamData)
        {
            m_IaLevel.text = m_IsDebugInfoDisplayed ? _TeamData.m_TeamName : string.Empty;
        }

        public void DisplayUserLevel()
        {
            int skillLevel = SingletonMB<UserSkillTracker>.Instance.SkillLevel;
            int skillPoint = SingletonMB<UserSkillTracker>.Instance.SkillPoint;
            int maxSkillLevel = 4;
            // Formats the level, the points and a fixed maximum of 4; for example, level 2 with 3
            // points shows "2,3/4".
            string text = skillLevel + "," + skillPoint + "/" + maxSkillLevel;
            m_UserLevel.text = m_IsDebugInfoDisplayed ? text : string.Empty;
        }

        public void UpdateGameModeText() {
            m_GameModeText.text = m_GameModeManager.GameMode.GetCurrentStateText();
        }

        public void SetProgression(int _Time, bool _IsGoldenGoal) {
            // Touchdown-streak mode has no clock, so the time text is cleared and no bounce or
            // countdown runs.
            if (m_GameModeManager.CurrentModeType == EGameMode.TOUCHDOWN_STREAK) {
                m_Time.text = string.Empty;
                return;
            }

            // During golden goal the time gets a "+" prefix and the method returns after writing
            // it, so no bounce or countdown sprite is shown.
            string timeText = _IsGoldenGoal ? "+" : string.Empty;
            timeText += ToMinutes(_Time);
            m_Time.text = timeText;

            if (_IsGoldenGoal)
                return;

            // Improve Bounce visibility
            if (_Time == 1 || _Time == 2 || _Time == 3 || _Time == 4 || _Time == 5 || _Time == 10 || _Time == 30) {
                // Animator speed is the inverse of the fake-second multiplier, so a multiplier of
                // 2 plays the clips at half speed; the seven listed seconds are the ones
                // SetCountDown maps to sprites.
                m_TimeAnimator.speed = 1f / m_GameManager.FakeSecondMultiplier;
                m_TimeAnimator.Play("Bounce");

                m_TimeAlertAnimator.speed = 1f / m_GameManager.FakeSecondMultiplier;
                m_TimeAlertAnimator.Play("Display");
            }

            // This runs on every non-golden-goal update; a time outside the listed values leaves
            // the last sprite in place.
            SetCountDown(_Time);
        }

        /// <summary>
        /// Maps 1 to 5, 10 and 30 to sprite indices 0 to 6, so the array needs at least seven
        /// sprites.
        /// </summary>
        private void SetCountDown(int _Time)
        {

            switch (_Time)
            {
                case 1:
                    m_CountDownImage.sprite = m_CountdownSprites[0];
                    break;
                case 2:
                    m_CountDownImage.sprite = m_CountdownSprites[1];
                    break;
                case 3:
                    m_CountDownImage.sprite = m_CountdownSprites[2];
                    break;
                case 4:
                    m_CountDownImage.sprite = m_CountdownSprites[3];
                    break;
                case 5:
                    m_CountDownImage.sprite = m_CountdownSprites[4];
                    break;
                case 10:
                    m_CountDownImage.sprite = m_CountdownSprites[5];
                    break;
                case 30:
                    m_CountDownImage.sprite = m_CountdownSprites[6];
                    break;
                default:
                    break;
            }
        }
      
            
       
    /// <summary>
    /// Only the score background is tinted; a team value other than A or B changes nothing.
    /// </summary>
    public void SetTeamColorTo(Team _Team, Color _Color) {
            switch (_Team) {
                case Team.A:
                    m_ScoreBackgroundTeamA.color = _Color;
                    break;
                case Team.B:
                    m_ScoreBackgroundTeamB.color = _Color;
                    break;
            }
        }
    }
}
