/*
 * Shows which period of the match is running. When ModeValue is 2, only the half-time object
 * shows. Otherwise the quarter object at the game mode's current step shows, and a step outside
 * m_Quarter shows none of them.
 */
using UnityEngine;

public class TimeBreakSubView : SubView
{
  public GameObject m_HalfTime;
  public GameObject[] m_Quarter;
  private GameModeManager m_GameModeManager;

  protected override void Awake()
  {
    base.Awake();
    this.m_GameModeManager = SingletonMB<GameModeManager>.Instance;
  }

  public override void Show()
  {
    bool isHalfTime = false;
    int currentStep = 0;
    if (this.m_GameModeManager.ModeValue == 2)
      isHalfTime = true;
    else
      currentStep = this.m_GameModeManager.GameMode.GetCurrentStep();
    for (int index = 0; index < this.m_Quarter.Length; ++index)
      this.m_Quarter[index].SetActive(currentStep == index && !isHalfTime);
    this.m_HalfTime.SetActive(isHalfTime);
    base.Show();
  }
}
