/*
 * Shows progress through a touchdown streak: a row of match dots, a cursor that slides from the
 * last step to the current one, the count for the last step, and an image for the last result.
 * Show and FillSeries cast GameModeManager's game mode to TouchdownStreakMode and call it
 * directly, so that mode must be active. FillSeries is static and takes the dots and cursor as
 * arguments.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
    TouchdownStreakMode touchdownStreakMode = SingletonMB<GameModeManager>.Instance.GameMode as TouchdownStreakMode;
    WinStreakSubView.FillSeries(ref this.m_MatchSeries, this.m_Cursor);
    for (int index = 0; index < this.m_MatchCount.Count; ++index)
      this.m_MatchCount[index].SetActive(index == touchdownStreakMode.GetLastStep());
    MatchResult lastResult = touchdownStreakMode.GetLastResult();
    this.m_DefeatImage.SetActive(lastResult == MatchResult.Defeat);
    this.m_TieImage.SetActive(lastResult == MatchResult.Draw);
    this.m_VictoryImage.SetActive(lastResult == MatchResult.Success);
    this.m_RVButton.gameObject.SetActive(false);
    base.Show();
  }

  public static void FillSeries(ref List<MatchSerieDot> _MatchSeries, Image _Cursor)
  {
    TouchdownStreakMode streakMode = SingletonMB<GameModeManager>.Instance.GameMode as TouchdownStreakMode;
    int step = streakMode.GetCurrentStep();
    int mostAdvancedStep = streakMode.GetMostAdvancedStep();
    int modeValue = SingletonMB<GameModeManager>.Instance.ModeValue;
    Vector3 position = _Cursor.rectTransform.position;
    // Both indices are clamped into the dot list, so with 5 dots a step of 7 maps to dot 4 and a
    // step of -1 maps to dot 0.
    int lastStepIndex = Mathf.Clamp(streakMode.GetLastStep(), 0, _MatchSeries.Count - 1);
    int currentStepIndex = Mathf.Clamp(step, 0, _MatchSeries.Count - 1);
    Vector3 dotPosition = _MatchSeries[lastStepIndex].RectTransform.position;
    // The cursor first jumps to the last step's x and keeps its own y and z.
    position.x = dotPosition.x;
    _Cursor.rectTransform.position = position;
    dotPosition = _MatchSeries[currentStepIndex].RectTransform.position;
    // The cursor then tweens to the current step's x over 0.6 s after a 0.8 s delay. Passing true
    // to SetUpdate runs the tween on unscaled time.
    _Cursor.rectTransform.DOMoveX(dotPosition.x, 0.6f).SetDelay(0.8f).SetUpdate(UpdateType.Normal, true).SetEase(Ease.InOutElastic);
    for (int i = 0; i < _MatchSeries.Count; ++i)
    {
      // Dot i is selected when i equals ModeValue - 1; with ModeValue 3, dot 2 is selected and
      // only dots 0 to 2 are shown.
      bool isSelected = i == modeValue - 1;
      bool isNewStep = i == streakMode.GetLastStep();
      // A fading success is the current step after a lost game, unless it is also the last step.
      // That dot shows as Success and then runs FadeSuccess.
      bool isFadingSuccess = i == step && streakMode.LastGameWasLost && !isNewStep;
      if (streakMode != null && modeValue > i)
      {
        // Trace with step 2, mostAdvancedStep 4, ModeValue 5 and no loss: dots 0 and 1 show
        // Success, dot 2 shows Draw, and dots 3 and 4 show Defeat. Each dot is labelled i + 1.
        MatchResult result = MatchResult.Draw;
        if (i < step || isFadingSuccess)
          result = MatchResult.Success;
        if (i > step && i <= mostAdvancedStep)
        {
          _MatchSeries[i].Show(i + 1, MatchResult.Defeat, isSelected, isNewStep);
        }
        else
        {
          _MatchSeries[i].Show(i + 1, result, isSelected, isNewStep);
          if (isFadingSuccess)
            _MatchSeries[i].FadeSuccess(i + 1);
        }
      }
      else
        _MatchSeries[i].Hide();
    }
  }
}
