/*
 * Shows the result screen of a best-of series: the reached match number, a victory, defeat or tie
 * banner for the last match, and one dot per match of the series. Show reads the series mode from
 * the game-mode manager and then calls FillSeries. FillSeries is static and is also called by
 * GameResultSubView with that view's own dot list, so both screens draw the dots the same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class BestOfSeriesSubView : SubView {

    public List<MatchSerieDot> m_MatchSeries;
    public List<GameObject> m_MatchCount;

    public GameObject m_DefeatImage;
    public GameObject m_VictoryImage;
    public GameObject m_TieImage;

    private GameModeManager m_GameModeManager;

    protected override void Awake() {

        base.Awake();
        m_GameModeManager = SingletonMB<GameModeManager>.Instance;
    }

    public override void Show() {
        BestOfSeriesMode mode = SingletonMB<GameModeManager>.Instance.GameMode as BestOfSeriesMode;

        int currentStep = mode.GetCurrentStep();

        // A draw raises the step by one here, so the count entry at index currentStep - 1 moves
        // on; for example, step 2 after a draw activates index 2, and after a win index 1.
        if (mode.GetLastResult() == MatchResult.Draw) {
            currentStep++;
        }

        FillSeries(ref m_MatchSeries);

        // Exactly one count object is switched on, unless the index falls outside the list; a step
        // of 0 without a draw matches none.
        for (int i = 0; i < m_MatchCount.Count; ++i) {
            m_MatchCount[i].SetActive(i == currentStep - 1);
        }

        m_DefeatImage.SetActive(mode.GetLastResult() == MatchResult.Defeat);
        m_TieImage.SetActive(mode.GetLastResult() == MatchResult.Draw);
        m_VictoryImage.SetActive(mode.GetLastResult() == MatchResult.Success);

        base.Show();
    }

    public static void FillSeries(ref List<MatchSerieDot> _MatchSeries) {
        BestOfSeriesMode mode = SingletonMB<GameModeManager>.Instance.GameMode as BestOfSeriesMode;

        int matchesPlayed = mode.GetPlayerProgression() + mode.GetEnemyProgression();
        int numberOfMatches = SingletonMB<GameModeManager>.Instance.ModeValue;
        // This is the majority of the series: 5 matches give 5 / 2 + 1 = 3, so dot index 2 is
        // drawn big, and 4 matches also give 3.
        int neededVictory = numberOfMatches / 2 + 1;
        
        // At most one dot per call gets the animation. After a defeat it is the lowest-index lost
        // dot, and after a win it is the dot at player progression - 1, so 2 wins animate index 1.
        bool isAlreadyAnimated = false;

        for (int i = 0; i < _MatchSeries.Count; ++i) {
            bool isBig = i == (neededVictory - 1);
            bool isAnimated = false;

            // Dots past the series length are hidden; a slot won by neither Team.A nor Team.B is
            // shown as a draw.
            if (mode != null && numberOfMatches > i) {
                MatchResult result = MatchResult.Draw;
                if (mode.m_SeriesWon[i] == Team.A) {
                    result = MatchResult.Success;
                }
                else if (mode.m_SeriesWon[i] == Team.B) {
                    result = MatchResult.Defeat;
                }

                if (!isAlreadyAnimated) {

                    if(mode.GetLastResult() == MatchResult.Defeat && result == MatchResult.Defeat) {
                        isAnimated = true;
                        isAlreadyAnimated = true;
                    }
                    else if (mode.GetLastResult() == MatchResult.Success && i == mode.GetPlayerProgression()-1) {
                        isAnimated = true;
                        isAlreadyAnimated = true;
                    }
                }

                _MatchSeries[i].Show(0, result, isBig, isAnimated);
                _MatchSeries[i].SetSize(isBig ? MatchSerieDot.ESize.BIG : MatchSerieDot.ESize.NORMAL);
            }
            else {
                _MatchSeries[i].Hide();
            }
        }
    }
}
