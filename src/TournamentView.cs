/*
 * Lists one bracket entry per tournament step and moves the player on to the next match. Start
 * runs Init, which tops the entry list up to TournamentSteps copies of the prefab under m_Content.
 * Show runs on TOURNAMENT_OVERVIEW and loads each entry with its step, the current step and both
 * teams. The execution order of 100 runs this script's Awake and Start after scripts left at the
 * default order.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dalmevan.LevelViews;

[DefaultExecutionOrder(100)]
public class TournamentView : Dalmevan.LevelViews.View<TournamentView>
{
  public TournamentMatchEntry m_EntryPrefab;
  public Transform m_Content;
  public TextMeshProUGUI m_CupText;
  private TournamentManager m_Tournament;
  private Managers.GameManager m_GameManager;
  private PlayerManager m_PlayerManager;
  private List<TournamentMatchEntry> m_TournamentEntries;

  protected override void Awake()
  {
    base.Awake();
    this.m_GameManager = SingletonMB<Managers.GameManager>.Instance;
    this.m_Tournament = SingletonMB<TournamentManager>.Instance;
    this.m_PlayerManager = SingletonMB<PlayerManager>.Instance;
  }

  protected override void OnGamePhaseChanged(GamePhase _Gamephase)
  {
    base.OnGamePhaseChanged(_Gamephase);
    if (_Gamephase != GamePhase.TOURNAMENT_OVERVIEW)
      return;
    this.Show();
  }

  private void Start() => this.Init();

  public override void Show()
  {
    base.Show();
    // The label switches to its second text once Step equals TournamentSteps.
    this.m_CupText.text = this.m_Tournament.TournamentInfos.Step != this.m_Tournament.TournamentSteps ? "锦标赛" : "胜利";
    for (int index = 0; index < this.m_TournamentEntries.Count; ++index)
    {
      // Entries are filled in reverse: with 4 steps, index 0 holds step 3 and index 3 holds step
      // 0.
      int step = this.m_TournamentEntries.Count - (index + 1);
      // Steps later than the current one get a null player team, so only steps already reached
      // show the player's team.
      bool hidePlayerTeam = step > this.m_Tournament.TournamentInfos.Step;
      this.m_TournamentEntries[index].Load(step, this.m_Tournament.TournamentInfos.Step, hidePlayerTeam ? null : this.m_Tournament.GetPlayerTeam(), this.m_Tournament.GetEnemyTeam(step));
    }
  }

  private void Init()
  {
    if (this.m_TournamentEntries == null)
      this.m_TournamentEntries = new List<TournamentMatchEntry>(this.m_Tournament.TournamentSteps);
    // Init only adds missing entries, so a second call creates none.
    while (this.m_TournamentEntries.Count < this.m_Tournament.TournamentSteps)
      this.m_TournamentEntries.Add(Object.Instantiate<TournamentMatchEntry>(this.m_EntryPrefab, this.m_Content));
  }

  public void OnContinue()
  {
    CyveBex.ShowInterstitial(() =>
    {
      // This runs in the interstitial callback. While steps remain, the score and time are reset,
      // players are displayed and the GAME phase starts the next match. Once Step reaches
      // TournamentSteps, the scene at build index 1 loads.
      if (this.m_Tournament.TournamentInfos.Step < this.m_Tournament.TournamentSteps)
      {
        this.m_GameManager.ResetScore();
        this.m_GameManager.ReloadTime();
        this.Hide();
        this.m_PlayerManager.DisplayPlayers(true);
        this.m_FsmManager.ChangePhase(GamePhase.GAME);
      }
      else
        SceneManager.LoadScene(1);
    });
  }
}
