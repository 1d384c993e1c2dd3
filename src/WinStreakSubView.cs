using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touchdown streak result panel: one dot per match, a cursor, and a defeat, tie or victory image.
/// </summary>
public class WinStreakSubView : SubView
{
  public List<MatchSerieDot> m_MatchSeries;
  public List<GameObject> m_MatchCount;
  public Image m_Cursor;
  public GameObject m_DefeatImage;
  public GameObject m_VictoryImage;
  public GameObject m_TieImage;
  public RVButton m_RVButton;
  private GameModeManager m_GameModeManager;

  protected override void Awake()
  {
    base.Awake();
    this.m_GameModeManager = SingletonMB<GameModeManager>.Instance;
  }

  public override void Show()
  {
    GameMode gameMode = SingletonMB<GameModeManager>.Instance.GameMode;
    TouchdownStreakMode touchdownStreakMode = gameMode as TouchdownStreakMode;
    int step = touchdownStreakMode.GetCurrentStep();
    WinStreakSubView.FillSeries(ref this.m_MatchSeries, this.m_Cursor);
    // Only the match count matching the last step is shown.
    for (int index = 0; index < this.m_MatchCount.Count; ++index)
      this.m_MatchCount[index].SetActive(index == touchdownStreakMode.GetLastStep());
    MatchResult lastResult = touchdownStreakMode.GetLastResult();
    this.m_DefeatImage.SetActive(lastResult == MatchResult.Defeat);
    this.m_TieImage.SetActive(lastResult == MatchResult.Draw);
    this.m_VictoryImage.SetActive(lastResult == MatchResult.Success);
    this.m_RVButton.gameObject.SetActive(false);
    base.Show();
  }

  /// <summary>
  /// Expects the current game mode to be a TouchdownStreakMode.
  /// </summary>
  public static void FillSeries(ref List<MatchSerieDot> _MatchSeries, Image _Cursor)
  {
    TouchdownStreakMode streakMode = SingletonMB<GameModeManager>.Instance.GameMode as TouchdownStreakMode;
    int step = streakMode.GetCurrentStep();
    int mostAdvancedStep = streakMode.GetMostAdvancedStep();
    int modeValue = SingletonMB<GameModeManager>.Instance.ModeValue;
    Vector3 position = ((Graphic) _Cursor).rectTransform.position;
    // Both steps are clamped into the dot range, so out-of-range steps land on the first or last
    // dot.
    int index1 = Mathf.Clamp(streakMode.GetLastStep(), 0, _MatchSeries.Count - 1);
    int index2 = Mathf.Clamp(step, 0, _MatchSeries.Count - 1);
    Vector3 vector3 = _MatchSeries[index1].RectTransform.position;
    // The cursor jumps to the last step's dot, then after 0.8 s slides to the current one over 0.6
    // s, ignoring timescale.
    position.x = vector3.x;
    ((Graphic) _Cursor).rectTransform.position = position;
    Transform transform = ((Graphic) _Cursor).rectTransform;
    vector3 = _MatchSeries[index2].RectTransform.position;
    double x = (double) vector3.x;
    TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetUpdate<Tweener>(TweenSettingsExtensions.SetDelay<Tweener>(ShortcutExtensions.DOMoveX(transform, (float) x, 0.6f), 0.8f), UpdateType.Normal, true), Ease.InOutElastic);
    for (int index3 = 0; index3 < _MatchSeries.Count; ++index3)
    {
      // Dots below modeValue are shown and the rest hidden; the dot at modeValue - 1 is marked
      // selected.
      bool _Selected = index3 == modeValue - 1;
      bool _IsNewStep = index3 == streakMode.GetLastStep();
      // After a lost game the current step still shows as won, then fades, unless it is the new
      // step.
      bool flag = index3 == step && streakMode.LastGameWasLost && !_IsNewStep;
      if (streakMode != null && modeValue > index3)
      {
        MatchResult _Result = MatchResult.Draw;
        // Earlier steps show as won, later ones as draws unless handled below.
        if (index3 < step || flag)
          _Result = MatchResult.Success;
        // Steps reached before but beyond the current one show as defeats.
        if (index3 > step && index3 <= mostAdvancedStep)
        {
          _MatchSeries[index3].Show(index3 + 1, MatchResult.Defeat, _Selected, _IsNewStep);
        }
        else
        {
          _MatchSeries[index3].Show(index3 + 1, _Result, _Selected, _IsNewStep);
          if (flag)
            _MatchSeries[index3].FadeSuccess(index3 + 1);
        }
      }
      else
        _MatchSeries[index3].Hide();
    }
  }
}
