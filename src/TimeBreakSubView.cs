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

  /// <summary>
  /// Mode value 2 shows only the half-time panel; otherwise only the quarter at the current step
  /// index is shown.
  /// </summary>
  public override void Show()
  {
    bool flag = false;
    int num = 0;
    if (this.m_GameModeManager.ModeValue == 2)
      flag = true;
    else
      num = this.m_GameModeManager.GameMode.GetCurrentStep();
    for (int index = 0; index < this.m_Quarter.Length; ++index)
      this.m_Quarter[index].SetActive(num == index && !flag);
    this.m_HalfTime.SetActive(flag);
    base.Show();
  }
}
