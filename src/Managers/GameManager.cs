/*
 * Runs a match: scores for both teams, a game clock that can run faster or slower than real time,
 * and the phase changes at touchdowns, clock expiry, overtime, extra time and game over. The rules
 * of the mode come from GameModeManager.GameMode, which is told about touchdowns, breaks and game
 * over and decides whether the match is finished and what its result is. Phase changes go through
 * FSMManager, whose onGamePhaseChanged event comes back into OnGamePhaseChange to start or stop
 * the clock, and delayed steps use ActionDelayManager. LoadGameOver ends the match and raises
 * OnGameOver, which HistoryManager uses to record the result.
 */
using Dalmevan.LevelViews;
using History;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Managers
{
    public class GameManager : SingletonMB<GameManager>
    {
        /// <summary>
        /// Real seconds the clock takes to run through m_GameDuration ticks; SetCountDownTo divides
        /// the two to get the tick interval.
        /// </summary>
        [SerializeField] private int m_RealDuration;

        [SerializeField] private int m_GameDuration;

        [SerializeField] private int m_ExtraTimeDuration;

        [SerializeField] private int m_ScoreTeamA;

        [SerializeField] private int m_ScoreTeamB;

        /// <summary>
        /// When enabled, a draw leads to OVERTIME and a defeat leads to EXTRATIME instead of ending
        /// the match.
        /// </summary>
        [SerializeField] private bool m_OverTimeActive = true;

        [SerializeField] private bool m_ExtraTimeActive = true;

        /// <summary>
        /// Elapsed game-clock ticks. TimeLeft is m_GameDuration minus this value, and the value
        /// goes down during overtime, so TimeLeft then grows.
        /// </summary>
        private int m_CountDown;

        private ProgressionView m_ProgressionView;

        private Ball m_Ball;

        private PlayerManager m_PlayerManager;

        private FSMManager m_FsmManager;

        private UserInfo m_UserInfo;

        private CurrencyView m_CurrencyView;

        private GameModeManager m_GameModeManager;

        private ActionDelayManager m_ActionDelayer;

        /// <summary>
        /// Set on entering overtime or by ForceGoldenGoal and cleared only by SetTime. While set,
        /// touchdowns go through OvertimeGoal and the clock no longer calls TimerEnd.
        /// </summary>
        private bool m_IsOverTime;

        private bool m_IsExtraTime;

        /// <summary>
        /// Lets the clock call TimerEnd once per period; it is set at kickoff and cleared by
        /// TimerEnd and OvertimeGoal.
        /// </summary>
        private bool m_Playing;

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public UnityAction OnGameOverCountDown = delegate { };

        public UnityAction<GamePhase> OnGameOver = delegate { };

        public MatchResult MatchResult
        {
            get
            {
                // A selected mode decides the result; score comparison applies only while no mode
                // is available.
                if (m_GameModeManager != null && m_GameModeManager.GameMode != null)
                    return m_GameModeManager.GameMode.MatchResult;
                if (ScoreTeamA < ScoreTeamB)
                    return MatchResult.Defeat;
                if (ScoreTeamA > ScoreTeamB)
                    return MatchResult.Success;
                return MatchResult.Draw;
            }
        }

        public int TimeLeft => m_GameDuration - m_CountDown;

        public bool OverTimeActive
        {
            get { return m_OverTimeActive; }
            set { m_OverTimeActive = value; }
        }

        public bool ExtraTimeActive
        {
            get { return m_ExtraTimeActive; }
            set { m_ExtraTimeActive = value; }
        }

        public int ScoreTeamA => m_ScoreTeamA;

        public int ScoreTeamB => m_ScoreTeamB;

        private float m_FakeSecondMultiplier;

        public int GameDuration => m_GameDuration;

        public float FakeSecondMultiplier => m_FakeSecondMultiplier;

        private void Awake()
        {
            m_ScoreTeamA = 0;
            m_ScoreTeamB = 0;
            m_ProgressionView = ProgressionView.Instance;
            m_ActionDelayer = ActionDelayManager.Instance;
            m_FsmManager = FSMManager.Instance;
            m_Ball = Ball.Instance;
            m_PlayerManager = PlayerManager.Instance;
            m_UserInfo = UserInfo.Instance;
            m_CurrencyView = CurrencyView.Instance;
            m_GameModeManager = GameModeManager.Instance;

            m_UserInfo.SetCurrencyTo(m_UserInfo.Currency, true);
            m_Ball.OnTouchDown += OnTouchDown;
            m_FsmManager.onGamePhaseChanged += OnGamePhaseChange;
        }

        private void Start()
        {
            // These values are overwritten when GameModeManager.Start, at execution order 120,
            // calls ChangeGameTime.
            m_RealDuration = 60;
            m_GameDuration = 90;
        }

        public int GetXPGain(MatchResult _Result)
        {
            return m_GameModeManager.GameMode.GetRewardXP(_Result);
        }

        private void SetCountDownTo(bool _IsOn)
        {
            if (_IsOn)
            {
                // Seconds per tick: a real duration of 60 over a game duration of 90 gives about
                // 0.667 s, so 90 ticks take 60 s. ChangeGameTime(0) gives 0/0 = NaN, and a real
                // duration of 0 alone would give a zero interval; both fall back to one tick per
                // second.
                m_FakeSecondMultiplier = m_RealDuration / (float)m_GameDuration;
                if (Mathf.Approximately(m_RealDuration, 0) || float.IsNaN(m_FakeSecondMultiplier))
                    m_FakeSecondMultiplier = 1;
                // A zero start delay makes the first tick happen as soon as the clock starts.
                InvokeRepeating("CountDown", 0, m_FakeSecondMultiplier);
            }
            else
            {
                CancelInvoke("CountDown");
            }
        }

        private void OnGamePhaseChange(GamePhase _Gamephase)
        {
            // Every phase change passes through here, so the clock runs only while the phase is
            // KICKOFF and any other phase cancels it.
            SetCountDownTo(_Gamephase == GamePhase.KICKOFF);
            switch (_Gamephase)
            {
                case GamePhase.KICKOFF:
                    m_PlayerManager.Reset();
                    m_PlayerManager.AllowPlayersMovement();
                    m_Playing = true;
                    break;
                case GamePhase.GAME:
                    m_GameModeManager.GameMode.OnGameInit();
                    break;
            }
        }

        private void OnTouchDown(Team _ScoringTeam, Player _Player)
        {
            // ScoreTouchDown increments first and returns the scoring team's new total for the
            // view, before the mode is told of the touchdown.
            m_ProgressionView.SetTeamScore(_ScoringTeam, ScoreTouchDown(_ScoringTeam));
            m_GameModeManager.GameMode.OnTouchDown(_ScoringTeam);
            TransitionTo(GamePhase.TOUCHDOWN);
        }

        private int ScoreTouchDown(Team _ScoringTeam)
        {
            if (_ScoringTeam == Team.A)
            {
                m_ScoreTeamA++;
                return m_ScoreTeamA;
            }

            m_ScoreTeamB++;
            return m_ScoreTeamB;
        }

        private void CountDown()
        {
            // Normal play counts up, so TimeLeft falls; in overtime it counts down, so TimeLeft
            // rises from where it stopped.
            m_CountDown += m_IsOverTime ? -1 : 1;
            m_ProgressionView.SetProgression(TimeLeft, m_IsOverTime);
            // With a game duration of 90, the 90th tick brings TimeLeft to 0 and calls TimerEnd,
            // which clears m_Playing so later ticks do not call it again.
            if (TimeLeft <= 0 && m_Playing && !m_IsOverTime)
                TimerEnd();
        }

        public bool IsGoldenGoal()
        {
            return m_IsOverTime;
        }

        public void TimerEnd()
        {
            m_Playing = false;
            // The mode is told first so that IsOver covers the period that just ended; if more
            // periods remain, ENDTIME shows for 2 seconds before the mode break.
            m_GameModeManager.GameMode.OnGameOver();
            if (m_GameModeManager.GameMode.IsOver())
            {
                GameOver();
                return;
            }

            m_FsmManager.ChangePhase(GamePhase.ENDTIME);
            m_ActionDelayer.DelayAction(2, () => TransitionTo(GamePhase.GAME_MODE_BREAK));
        }

        public void OvertimeGoal()
        {
            m_Playing = false;
            m_FsmManager.ChangePhase(GamePhase.TOUCHDOWN);
            if (m_GameModeManager.GameMode.IsOver())
            {
                // The end waits 3 seconds on the TOUCHDOWN phase before GameOver picks the next
                // step.
                m_ActionDelayer.DelayAction(3, () => GameOver());
                return;
            }
            TransitionTo(GamePhase.GAME_MODE_BREAK);
        }

        /// <summary>
        /// A defeat offers extra time and a draw offers overtime when enabled; if the option is
        /// off, the match ends as any other result does, at once in overtime or after a 2 second
        /// ENDTIME screen otherwise.
        /// </summary>
        public void GameOver()
        {
            switch (MatchResult)
            {
                case MatchResult.Defeat:
                    if (ExtraTimeActive)
                        TransitionTo(GamePhase.EXTRATIME);
                    else
                        goto default;
                    break;
                case MatchResult.Draw:
                    if (OverTimeActive)
                        TransitionTo(GamePhase.OVERTIME);
                    else
                        goto default;
                    break;
                default:
                    if (m_IsOverTime)
                        LoadGameOver();
                    else
                    {
                        m_FsmManager.ChangePhase(GamePhase.ENDTIME);
                        m_ActionDelayer.DelayAction(2, () => LoadGameOver());
                    }
                    break;
            }
        }

        private void TransitionTo(GamePhase _Phase)
        {
            switch (_Phase)
            {
                case GamePhase.OVERTIME:
                    // The clock stops here and starts again only on the next KICKOFF phase,
                    // counting backwards because m_IsOverTime stays set until SetTime.
                    CancelInvoke("CountDown");
                    m_IsOverTime = true;
                    m_FsmManager.ChangePhase(GamePhase.OVERTIME);
                    break;
                case GamePhase.EXTRATIME:
                    m_FsmManager.ChangePhase(GamePhase.ENDTIME);
                    // Only the phase changes here; LoadExtraTime resets and restarts the clock.
                    m_ActionDelayer.DelayAction(2, () => m_FsmManager.ChangePhase(GamePhase.EXTRATIME));
                    break;
                case GamePhase.TOUCHDOWN:
                    if (m_IsOverTime)
                        OvertimeGoal();
                    else
                    {
                        m_FsmManager.ChangePhase(GamePhase.TOUCHDOWN);
                        m_ActionDelayer.DelayAction(3, () => LoadKickOff());
                    }

                    break;
                case GamePhase.GAME_MODE_BREAK:
                    m_GameModeManager.GameMode.OnGameBreak();
                    m_FsmManager.ChangePhase(GamePhase.GAME_MODE_BREAK);
                    break;
            }
        }

        public void OnRVShownWhileFailure()
        {
            m_GameModeManager.GameMode.OnRVShownWhileFailure();
        }

        public void LoadExtraTime()
        {
            m_IsExtraTime = true;
            m_GameModeManager.GameMode.OnLoadExtraTime();
            // Sets TimeLeft to the extra-time duration plus 2. With a game duration of 90 and 30
            // of extra time, m_CountDown becomes 58 and TimeLeft becomes 32. The clock is
            // cancelled, and the KICKOFF phase change starts it again.
            SetTime(m_ExtraTimeDuration + 2);
            CancelInvoke("CountDown");
            m_FsmManager.ChangePhase(GamePhase.KICKOFF);
        }

        public void ReloadTime()
        {
            SetTime(m_GameDuration);
        }

        public void SetTime(int _Time)
        {
            // Stores elapsed ticks rather than remaining ones, so TimeLeft comes out as _Time; it
            // also leaves overtime and puts the ball and players back.
            m_CountDown = m_GameDuration - _Time;
            m_IsOverTime = false;
            m_Ball.Reset();
            m_PlayerManager.Reset();
        }

        public void LoadKickOff()
        {
            m_Ball.Reset();
            m_PlayerManager.Reset();
            m_FsmManager.ChangePhase(GamePhase.KICKOFF);
        }

        public void LoadGameOver()
        {
            m_Ball.Holder = null;
            // A tie counts as FAILURE here, even though MatchResult reports it as Draw.
            var phase = m_ScoreTeamA <= m_ScoreTeamB ? GamePhase.FAILURE : GamePhase.SUCCESS;
            m_FsmManager.ChangePhase(phase);
            // RankingManager gets the phase before the OnGameOver listeners, such as
            // HistoryManager, which writes the match result when notified.
            RankingManager.Instance.RefreshXP(phase);
            OnGameOver(phase);
        }
        
        public void AddCurrency(int _Value)
        {
            // Adds to the stored balance with no bounds, so a negative _Value lowers it;
            // IAPManager calls this with the pack amounts.
            int currencyAmount = m_UserInfo.Currency + _Value;

            m_UserInfo.SetCurrencyTo(currencyAmount, true);
        }


        public void ChangeGameTime(int _RealTime)
        {
            // Equal durations give a tick interval of one second, and both at 0 also falls back to
            // one second.
            ChangeGameTime(_RealTime, _RealTime);
        }

        public void ChangeGameTime(int _RealTime, int _GameTime)
        {
            m_RealDuration = _RealTime;
            m_GameDuration = _GameTime;
        }

        public void ResetScore()
        {
            // Only the scores reset; the clock, the overtime flag and the mode state stay as they
            // are.
            m_ScoreTeamA = 0;
            m_ScoreTeamB = 0;
            m_ProgressionView.SetTeamScore(Team.A, 0);
            m_ProgressionView.SetTeamScore(Team.B, 0);
        }

        public void ForceGoldenGoal()
        {
            // Only sets the flag: a running clock keeps going but now makes TimeLeft rise, and the
            // next touchdown goes through OvertimeGoal.
            m_IsOverTime = true;
        }

        public void GetGameProgress(out int _ScoreA, out int _ScoreB)
        {
            m_GameModeManager.GameMode.GetGameProgress(out _ScoreA, out _ScoreB);
        }
    }
}
