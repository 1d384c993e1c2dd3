/*
 * Shows the interruption screen for a touchdown, the end of time, overtime and the extra-time
 * rewarded video offer. OnGamePhaseChanged picks a title sprite per phase, and Show(Sprite) fills
 * both scores, the time left and each team's dark colour from GameManager and PlayerManager. Any
 * other phase hides the view and its continue button. From here the player either watches the
 * video through OnRvContinueButton, reaches a new kick-off through the interstitial in overtime,
 * or ends the game as a defeat.
 */
using DG.Tweening;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmevan.LevelViews
{
  public class TimeStopView : View<TimeStopView>
  {
    [Header("Buttons")]
    public GameObject m_RvContinueBtn;
    public GameObject m_RvAnimBtn;
    private RVButton m_RV;
    [Header("TEAM A")]
    public TextMeshProUGUI m_ScoreTeamA;
    public Image m_ScoreBackgroundTeamA;
    [Header("TEAM B")]
    public TextMeshProUGUI m_ScoreTeamB;
    public Image m_ScoreBackgroundTeamB;
    [Header("TIME")]
    public TextMeshProUGUI m_ScoreTime;
    [Header("TITLE")]
    public Image m_Title;
    [SerializeField]
    private Sprite m_EndTimeIMG;
    [SerializeField]
    private Sprite m_TouchDownIMG;
    [SerializeField]
    private Sprite m_GoldenGoalIMG;
    private Managers.GameManager m_GameManager;
    private PlayerManager m_PlayerManager;

    protected override void Awake()
    {
      base.Awake();
      this.m_GameManager = SingletonMB<Managers.GameManager>.Instance;
      this.m_PlayerManager = SingletonMB<PlayerManager>.Instance;
      // m_RV is taken from the animated RV button, so the countdown calls in ShowRVButton,
      // OnRvContinueButton and ContinueToDefeat all depend on m_RvAnimBtn being assigned.
      this.m_RV = this.m_RvAnimBtn.GetComponent<RVButton>();
    }

    protected override void OnGamePhaseChanged(GamePhase _Gamephase)
    {
      switch (_Gamephase)
      {
        case GamePhase.TOUCHDOWN:
          this.Show(this.m_TouchDownIMG);
          break;
        case GamePhase.OVERTIME:
          // Show(Sprite) turns the RV continue button off, so overtime turns it back on
          // afterwards; swapping these two lines would leave it hidden.
          this.Show(this.m_GoldenGoalIMG);
          this.m_RvContinueBtn.SetActive(true);
          break;
        case GamePhase.ENDTIME:
          this.Show(this.m_EndTimeIMG);
          break;
        case GamePhase.EXTRATIME:
          // Extra time shows no title: ShowRVButton hides the title, shows both RV buttons and
          // starts the countdown.
          this.ShowRVButton();
          break;
        default:
          this.m_RvContinueBtn.SetActive(false);
          this.Hide();
          break;
      }
    }

    /// <summary>
    /// Asks for the extra-time rewarded video, then stops the countdown and hides the button.
    /// </summary>
    public void OnRvContinueButton()
    {
      SingletonMB<AdsManager>.Instance.ShowRV(GamePhase.EXTRATIME);
      this.m_RV.StopCountdownAnimation();
      this.m_RvContinueBtn.SetActive(false);
    }

    public void ContinueButton()
    {
      // Only in overtime does continuing lead to a kick-off, by handing GameManager.LoadKickOff to
      // CyveBex.ShowInterstitial as its callback. Every other phase ends the game as a defeat.
      if (this.m_FsmManager.currentPhase == GamePhase.OVERTIME)
        CyveBex.ShowInterstitial(this.m_GameManager.LoadKickOff);
      else
        this.ContinueToDefeat();
    }

    public void ContinueToDefeat()
    {
      this.m_FsmManager.ChangePhase(GamePhase.FAILURE);
      SingletonMB<RankingManager>.Instance.RefreshXP(GamePhase.FAILURE);
      // The countdown is stopped here as well because a defeat can be chosen while the extra-time
      // countdown started by ShowRVButton is still running.
      this.m_RV.StopCountdownAnimation();
      this.m_RvContinueBtn.SetActive(false);
      this.m_GameManager.OnGameOver.Invoke(GamePhase.FAILURE);
    }

    public void ShowRVButton()
    {
      this.m_Title.gameObject.SetActive(false);
      this.m_RvContinueBtn.SetActive(true);
      this.m_RvAnimBtn.SetActive(true);
      this.m_RV.StartCountDownAnimation();
      this.Show();
    }

    public void Show(Sprite _Image)
    {
      // Both RV buttons are turned off and the title is turned on, which undoes what ShowRVButton
      // set when this view was last used for extra time.
      this.m_RvContinueBtn.SetActive(false);
      this.m_RvAnimBtn.SetActive(false);
      this.m_Title.gameObject.SetActive(true);
      this.Show();
      this.m_Title.sprite = _Image;
      this.m_ScoreTeamA.text = this.m_GameManager.ScoreTeamA.ToString();
      this.m_ScoreTeamB.text = this.m_GameManager.ScoreTeamB.ToString();
      this.m_ScoreTime.text = View<LevelView>.ToMinutes(this.m_GameManager.TimeLeft);
      this.SetTeamColorTo(Team.A, this.m_PlayerManager.m_TeamAInfos.ColorData.m_TeamDarkColor);
      this.SetTeamColorTo(Team.B, this.m_PlayerManager.m_TeamBInfos.ColorData.m_TeamDarkColor);
    }

    /// <summary>
    /// A team other than A or B leaves both backgrounds unchanged.
    /// </summary>
    public void SetTeamColorTo(Team _Team, Color _Color)
    {
      switch (_Team)
      {
        case Team.A:
          this.m_ScoreBackgroundTeamA.color = _Color;
          break;
        case Team.B:
          this.m_ScoreBackgroundTeamB.color = _Color;
          break;
      }
    }
  }
}
