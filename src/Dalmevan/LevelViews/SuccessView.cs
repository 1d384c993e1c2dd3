/*
 * Drives the success screen: it shows on the SUCCESS phase and hides on any other phase. Awake
 * caches the manager singletons, the child StatsDisplayer and the RVButton on the bonus button, so
 * m_BonusButton must be assigned. Continue goes to the tournament victory phase when the
 * tournament state is WON and otherwise calls AdsManager.AfterGame. The bonus button requests a
 * rewarded video tagged with SUCCESS.
 */
using UnityEngine;

using Managers;

namespace Dalmevan.LevelViews
{
  public class SuccessView : View<SuccessView>
  {
    public GameObject m_ContinueButton;
    public GameObject m_BonusButton;
    private RVButton m_RVButton;
    public GameResultSubView m_GameResultSubView;
    [HideInInspector]
    public StatsDisplayer m_StatsDisplayer;
    private Managers.GameManager m_GameManager;
    private PlayerManager m_PlayerManager;
    private AdsManager m_AdsManager;
    private TournamentManager m_TournamentManager;

    protected override void Awake()
    {
      base.Awake();
      this.m_GameManager = SingletonMB<Managers.GameManager>.Instance;
      this.m_PlayerManager = SingletonMB<PlayerManager>.Instance;
      this.m_AdsManager = SingletonMB<AdsManager>.Instance;
      this.m_TournamentManager = SingletonMB<TournamentManager>.Instance;
      this.m_StatsDisplayer = this.GetComponentInChildren<StatsDisplayer>();
      this.m_RVButton = this.m_BonusButton.GetComponent<RVButton>();
    }

    public void OnContinueButton()
    {
      if (this.m_TournamentManager.m_State == TournamentManager.EState.WON)
        this.m_FsmManager.ChangePhase(GamePhase.TOURNAMENT_VICTORY);
      else
        this.m_AdsManager.AfterGame();
    }

    public void OnShowRV()
    {
      // Turning the bonus button off before the request means a second tap can't reach ShowRV
      // again while this screen stays up.
      this.m_BonusButton.SetActive(false);
      this.m_AdsManager.ShowRV(GamePhase.SUCCESS);
      this.m_RVButton.gameObject.SetActive(false);
    }

    public void ShowBonusButton() => this.m_BonusButton.SetActive(true);

    protected override void OnGamePhaseChanged(GamePhase _Gamephase)
    {
      if (_Gamephase == GamePhase.SUCCESS)
        this.Show(_Gamephase);
      else
        this.Hide();
    }

    public void Show(GamePhase _Phase)
    {
      this.Show();
      this.m_GameResultSubView.Show();
      this.m_ContinueButton.SetActive(true);
      // m_RVButton sits on m_BonusButton, so this hides the bonus button on every show until
      // ShowBonusButton turns it back on.
      this.m_RVButton.gameObject.SetActive(false);
    }

    public override void Hide()
    {
      base.Hide();
      this.m_GameResultSubView.Hide();
      this.m_ContinueButton.SetActive(false);
    }
  }
}
