/*
 * Mode-specific part of the result screen. At most one of three sections is active, matching the
 * current mode type, and Show fills that section before the sub-view becomes visible. Time-break
 * shows both final scores on team-coloured backgrounds. Best-of-series and touchdown-streak call
 * the static FillSeries methods of their break sub-views, passing this screen's own dots and
 * cursor, so the results look the same as on the break screens.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class GameResultSubView : SubView {
    [Header("Time Break")]
    public GameObject m_TimeBreakGameObject;
    [Space(6)]
    public TextMeshProUGUI m_TeamAScoreText;
    public Image m_TeamAScoreBackground;

    [Space(6)]
    public TextMeshProUGUI m_TeamBScoreText;
    public Image m_TeamBScoreBackground;

    [Header("Best of Series")]
    public GameObject m_BestOfSeriesGameObject;
    public List<MatchSerieDot> m_MatchSerieDots;

    [Header("Win streak")]
    public GameObject m_WinStreakGameObject;
    public List<MatchSerieDot> m_MatchStreakDots;
    public Image m_Cursor;

    GameModeManager m_GameModeManager;
    Managers.GameManager m_GameManager;
    PlayerManager m_PlayerManager;

   

    protected override void Awake() {
        m_GameModeManager = SingletonMB<GameModeManager>.Instance;
        m_GameManager = SingletonMB<Managers.GameManager>.Instance;
        m_PlayerManager = SingletonMB<PlayerManager>.Instance;

        base.Awake();
    }

    public override void Show() {
        m_TimeBreakGameObject.SetActive(m_GameModeManager.CurrentModeType == EGameMode.TIME_BREAK);
        m_BestOfSeriesGameObject.SetActive(m_GameModeManager.CurrentModeType == EGameMode.BEST_OF_SERIE);
        m_WinStreakGameObject.SetActive(m_GameModeManager.CurrentModeType == EGameMode.TOUCHDOWN_STREAK);

        switch (m_GameModeManager.CurrentModeType) {
            case EGameMode.TIME_BREAK:
                m_TeamAScoreText.text = m_GameManager.ScoreTeamA.ToString();
                m_TeamBScoreText.text = m_GameManager.ScoreTeamB.ToString();

                SetTeamColorTo(Team.A, m_PlayerManager.m_TeamAInfos.ColorData.m_TeamDarkColor);
                SetTeamColorTo(Team.B, m_PlayerManager.m_TeamBInfos.ColorData.m_TeamDarkColor);

                break;
            case EGameMode.BEST_OF_SERIE:
                BestOfSeriesSubView.FillSeries(ref m_MatchSerieDots);

                break;
            case EGameMode.TOUCHDOWN_STREAK:
                WinStreakSubView.FillSeries(ref m_MatchStreakDots, m_Cursor);

                break;
        }

        // base.Show comes last, so the sub-view appears with its values already written.
        base.Show();
    }

    /// <summary>
    /// A team value other than A or B changes neither background.
    /// </summary>
    public void SetTeamColorTo(Team _Team, Color _Color) {
        switch (_Team) {
            case Team.A:
                m_TeamAScoreBackground.color = _Color;

                break;
            case Team.B:
                m_TeamBScoreBackground.color = _Color;

                break;
        }
    }
}
