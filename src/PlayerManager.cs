/*
 * Builds the two teams of players and keeps them in step with the game's phases. Start calls
 * Initialize, which loads both TeamInfos and spawns a randomly set-up team on each side. Each
 * player is placed on a spawner, given a skin and label, and then given a controller and move
 * system once its whole team exists. FSMManager phase changes drive the rest: MAIN_MENU reskins
 * team A and follows colour changes, KICKOFF may re-matchmake team B onto the existing bodies,
 * GAME reloads both TeamInfos and raises OnTeamCreated, and SUCCESS/FAILURE show the human's
 * stats. m_Players and the two TeamInfos are the shared state, and the TeamInfos must be loaded
 * before any player is created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using RandomizeSuite;
using Dalmevan.LevelViews;
using static CyveBex.Internal.Analytics;
using SimpleJSON;

public class PlayerManager : SingletonMB<PlayerManager>
{
    /// <summary>
    /// Given the human player in SetHumanPlayer so the HUD can follow it.
    /// </summary>
    [SerializeField] private BallHUD m_BallHUD = null;

    #region BEHAVIOURS VARIABLES
    [Header("GLOBAL")]
    [SerializeField] private BehaviourCaracsData m_GlobalBehaviourCaracs = null;
    /// <summary>
    /// Set only when a Human player is created; the SUCCESS and FAILURE branches read its stats
    /// recorder.
    /// </summary>
    private Player m_User = null;
    #endregion

    #region PLAYER VARIABLES
    [Header("PLAYERS")]
    [SerializeField] private GameObject m_PlayerPrefab = null;
    /// <summary>
    /// Picks the type of team B's leader: Boss when true, FakeHuman otherwise.
    /// </summary>
    [SerializeField] private bool m_BossTeamActive = false;
    #endregion

    #region HELPERS VARIABLES
    [Header("LABELS")]
    [SerializeField] private StringPool m_Names = null;
    private FSMManager m_FsmManager = null;
    private InventoryManager m_InventoryManager = null;
    private MainCamera m_MainCamera = null;
    private TeamRandomizer m_TeamRandomizer = null;
    private TeamSpawnManager m_TeamSpawnManager = null;
    private UserInfo m_UserInfo = null;
    private TournamentManager m_TournamentManager = null;
    #endregion

    #region TEAM VARIABLES
    [Header("TEAM")]
    [SerializeField] private TeamData m_TeamA = null;
    [SerializeField] private TeamData m_TeamB = null;
    private TeamGenerator m_TeamGenerator = null;
    /// <summary>
    /// Team A is filled from the player's own data or the tournament, and team B from random data
    /// or the tournament. SetPlayer, GetName and SetLabel read whichever matches the player's team.
    /// </summary>
    [HideInInspector] public TeamInfos m_TeamAInfos;
    [HideInInspector] public TeamInfos m_TeamBInfos;
    #endregion

    #region OTHER VARIABLES
    /// <summary>
    /// Used only by the random setup, and indexes the spawner array directly. A count above that
    /// team's spawner count makes SetPlayer throw.
    /// </summary>
    public int m_NbPlayerA = 6;
    public int m_NbPlayerB = 6;
    /// <summary>
    /// Every created player of both teams, in creation order. GetPlayersFrom keeps this order, so a
    /// player's position within its team matches the creation index used for its spawner and leader
    /// flag.
    /// </summary>
    [SerializeField] private List<Player> m_Players = new List<Player>();
    /// <summary>
    /// Records whether OnTeamColorChanged is attached to the inventory event.
    /// </summary>
    private bool m_RegisterToColorChange = false;
    #endregion

    #region LISTENERS
    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no subscribers.
    /// </summary>
    public UnityAction OnTeamCreated = delegate { };
    #endregion

    #region GETTERS / SETTERS
    /// <summary>
    /// True only when NbMatchPlayed is 2, 3 or 4. For example, 1 and 5 both give false.
    /// </summary>
    private bool IsBetweenGame2And4
    {
        get
        {
            return SingletonMB<GameTracker>.Instance.NbMatchPlayed < 5 && SingletonMB<GameTracker>.Instance.NbMatchPlayed > 1;
        }
    }
    public bool IsDisplayingNames { get; set; }
    /// <summary>
    /// Reads the pool through the singleton instance, so it needs that instance to exist.
    /// </summary>
    public static StringPool NamesPool
    {
        get
        {
            return SingletonMB<PlayerManager>.Instance.m_Names;
        }
    }
    #endregion

    /// <summary>
    /// TeamGenerator and TeamRandomizer come from this same GameObject; the rest are singletons.
    /// </summary>
    private void Awake()
    {
        m_MainCamera = SingletonMB<MainCamera>.Instance;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        m_UserInfo = SingletonMB<UserInfo>.Instance;
        m_TournamentManager = SingletonMB<TournamentManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
        m_TeamGenerator = GetComponent<TeamGenerator>();
        m_TeamRandomizer = GetComponent<TeamRandomizer>();
        m_TeamSpawnManager = SingletonMB<TeamSpawnManager>.Instance;
    }

    /// <summary>
    /// Outside a tournament both TeamInfos are rebuilt, with A from the player's data and B from
    /// random data. In a tournament, both come from TournamentManager. Only team B is reskinned
    /// here.
    /// </summary>
    private void OnGameStart()
    {
        if (m_TournamentManager.m_State == TournamentManager.EState.NONE)
        {
            m_TeamAInfos = new TeamInfos();
            m_TeamBInfos = new TeamInfos();
            m_TeamAInfos.LoadPlayerData();
            m_TeamBInfos.LoadRandomData();
        }
        else
        {
            m_TeamAInfos = m_TournamentManager.GetPlayerTeam();
            m_TeamBInfos = m_TournamentManager.GetCurrentEnemyTeam();
        }
        SetTeamBanners(m_TeamAInfos, m_TeamBInfos);
        SetOpponentsSkin();
        OnTeamCreated.Invoke();
    }

    #region SETUP RANDOM TEAMS FUNC
    /// <summary>
    /// Both teams are created before any controller is added, because AddControllers looks players
    /// up through GetPlayersFrom.
    /// </summary>
    public void SetupRandomTeams()
    {
        CreateTeam(Team.A, m_NbPlayerA);
        CreateTeam(Team.B, m_NbPlayerB);
        AddControllers(Team.A);
        AddControllers(Team.B);
    }

    /// <summary>
    /// SetHumanPlayer does nothing unless the player is Human.
    /// </summary>
    private Player CreatePlayer(Team _Team, PlayerType _PlayerType, int _PlayerIndex, string _Name)
    {
        TeamInfos infos = _Team == Team.A ? m_TeamAInfos : m_TeamBInfos;
        Player player = SetPlayer(_Team, _PlayerType, _PlayerIndex);
        SetHumanPlayer(player);
        SetLabel(player, _Name, infos.ColorData);
        return player;
    }
    private void CreateTeam(Team _Team, int _NbPlayers)
    {
        List<string> names = RandomizeStringList.instance.GetRandomStrings(NamesPool, _NbPlayers, false);
        for (int i = 0; i < _NbPlayers; i++)
        {
            PlayerType playerType = DefinePlayerType(i, _Team);
            // Index 0 is the leader and takes the team's name; the other players get a name from
            // NamesPool.
            Player player = CreatePlayer(_Team, playerType, i, GetName(_Team, i == 0));
            m_Players.Add(player);
        }
    }

    private void AddControllers(Team _Team)
    {
        List<Player> teams = GetPlayersFrom(_Team);
        for (int i = 0; i < teams.Count; i++)
        {
            AddController(teams[i]);
            SetMoveSystem(teams[i]);
        }
    }

    private void SetMoveSystem(Player _Player)
    {
        MoveSystem moveSystem = _Player.transform.GetComponent<MoveSystem>();
        // Movement data is chosen per team and player type, not per player.
        CharacterData characterData = m_TeamRandomizer.DefineCharacterData(_Player.Team, _Player.PlayerType);
        moveSystem.Initialize(_Player.PlayerType, characterData);
    }

    /// <summary>
    /// Only Human gets a PlayerController. Every other type, including FakeHuman and Boss, gets an
    /// IAController that uses the shared caracs and a behaviour chosen per team.
    /// </summary>
    private void AddController(Player _Player)
    {
        if (_Player.PlayerType == PlayerType.Human)
        { _Player.gameObject.AddComponent(typeof(PlayerController)); }
        else
        {
            IAController controller = (IAController)_Player.gameObject.AddComponent(typeof(IAController));
            controller.Initialize(m_GlobalBehaviourCaracs, m_TeamRandomizer.DefineIABehaviour(_Player.Team));
        }
    }
    #endregion

    #region SETUP PREMADE TEAMS FUNC
    /// <summary>
    /// Players[i] is indexed by position within the team. A null entry in CreateTeam is skipped,
    /// which shifts later players down one index, so AddControllers leaves the null entries out
    /// too to pair each player with its own PlayerData.
    /// </summary>
    public void SetupPremadeTeams(TeamData _TeamA, TeamData _TeamB)
    {
        CreateTeam(Team.A, _TeamA);
        CreateTeam(Team.B, _TeamB);
        AddControllers(Team.A, _TeamA);
        AddControllers(Team.B, _TeamB);
    }

    private void CreateTeam(Team _Team, TeamData _TeamData)
    {
        // Null slots are skipped but i keeps the slot number, so each player still uses the
        // spawner of its own slot. If slot 0 is null, that team gets no leader and no Human.
        int nbPlayers = _TeamData.Players.Length;
        for (int i = 0; i < nbPlayers; i++)
        {
            if (_TeamData.Players[i] == null) continue;
            PlayerType playerType = DefinePlayerType(i, _Team);
            Player player = CreatePlayer(_Team, playerType, i, _TeamData.Players[i]);
            m_Players.Add(player);
        }
    }

    private void AddControllers(Team _Team, TeamData _TeamData)
    {
        List<Player> teams = GetPlayersFrom(_Team);
        // Compacts the array so it lines up with the team list. For example, Players {p0, null,
        // p2} gives teams[0]→p0 and teams[1]→p2.
        PlayerData[] players = System.Array.FindAll(_TeamData.Players, _PlayerData => _PlayerData != null);
        for (int i = 0; i < teams.Count; i++)
        {
            AddController(teams[i], players[i]);
            SetMoveSystem(teams[i], players[i]);
        }
    }

    private Player CreatePlayer(Team _Team, PlayerType _PlayerType, int _PlayerIndex, PlayerData _PlayerData)
    {
        TeamInfos infos = _Team == Team.A ? m_TeamAInfos : m_TeamBInfos;
        Player player = SetPlayer(_Team, _PlayerType, _PlayerIndex);
        SetHumanPlayer(player);

        Debug.Log("text   22222 = " + GetName(_Team, player.IsLeader));
        SetLabel(player, GetName(_Team, player.IsLeader), infos.ColorData);
        return player;
    }


    /// <summary>
    /// A leader gets its team's name; any other player gets a string from NamesPool.
    /// </summary>
    private string GetName(Team _Team, bool _IsLeader)
    {
        TeamInfos infos = _Team == Team.A ? m_TeamAInfos : m_TeamBInfos;
        if (_IsLeader) return infos.Name;
        return RandomizeStringList.instance.GetRandomString(NamesPool);

    }

    /// <summary>
    /// Reconfigures bodies that already exist after matchmaking, without adding components. It
    /// reads _TeamData.Players by raw position, so the array must have a non-null entry for each
    /// player in the team.
    /// </summary>
    private void SetTeamControllers(Team _Team, TeamData _TeamData)
    {
        TeamInfos infos = _Team == Team.A ? m_TeamAInfos : m_TeamBInfos;
        List<Player> team = GetPlayersFrom(_Team);
        for (int i = 0; i < team.Count; i++)
        {
            // Position 0 is the leader because leaders are created first and GetPlayersFrom keeps
            // creation order.
            bool isLeader = i == 0;
            SetController(team[i], _TeamData.Players[i]);
            SetMoveSystem(team[i], _TeamData.Players[i]);

            Debug.Log("text   44444 = " + GetName(_Team, isLeader));
            SetLabel(team[i], GetName(_Team, isLeader), infos.ColorData);
        }
    }

    /// <summary>
    /// Humans are left as they are. The IAController must already exist from AddController, since
    /// this only looks it up.
    /// </summary>
    private void SetController(Player _Player, PlayerData _PlayerData)
    {
        if (_Player.PlayerType != PlayerType.Human)
        {
            IAController controller = _Player.GetComponent<IAController>();
            controller.Initialize(_PlayerData.m_BehaviourCaracs, _PlayerData.m_Behaviour);
        }
    }


    private void SetMoveSystem(Player _Player, PlayerData _PlayerData)
    {
        MoveSystem moveSystem = _Player.transform.GetComponent<MoveSystem>();
        // Premade players take movement data straight from their PlayerData, not from
        // TeamRandomizer.
        CharacterData characterData = _PlayerData.m_MoveCaracs;
        moveSystem.Initialize(_Player.PlayerType, characterData);
    }

    private void AddController(Player _Player, PlayerData _PlayerData)
    {
        if (_Player.PlayerType == PlayerType.Human)
        { _Player.gameObject.AddComponent(typeof(PlayerController)); }
        else
        {
            IAController controller = (IAController)_Player.gameObject.AddComponent(typeof(IAController));
            controller.Initialize(_PlayerData.m_BehaviourCaracs, _PlayerData.m_Behaviour);
        }
    }
    #endregion

    #region GENERAL FUNC
    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// MAIN_MENU and TOUCHDOWN are checked in their own if statements, so they run alongside the GAME,
    /// SUCCESS and FAILURE branches. Collision is turned off only on TOUCHDOWN and turned back on
    /// for every other phase.
    /// </summary>
    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        if (_Gamephase == GamePhase.GAME)
        {
            // Color changes are followed only while on MAIN_MENU. The flag keeps the handler from being
            // added twice or removed when it was never added.
            if (m_RegisterToColorChange)
            {
                m_InventoryManager.OnTeamColorChanged -= OnTeamColorChanged;
                m_RegisterToColorChange = false;
            }
            // Runs after the colour handler is detached, so later colour changes no longer relabel
            // players.
            OnGameStart();
        }
        else if (_Gamephase == GamePhase.SUCCESS)
        {
            SuccessView view = SingletonMB<SuccessView>.Instance;
            // Needs m_User, which exists only if a Human player was created.
            view.m_StatsDisplayer.DisplayStats(m_User.m_StatsRecorder.m_Stats);
            // Hides every player on the result screens.
            DisplayPlayers(false);
        }
        else if (_Gamephase == GamePhase.FAILURE)
        {
            FailureView view = SingletonMB<FailureView>.Instance;
            view.m_StatsDisplayer.DisplayStats(m_User.m_StatsRecorder.m_Stats);
            DisplayPlayers(false);
        }
        if (_Gamephase == GamePhase.MAIN_MENU)
        {
            // Reuses the objects Initialize made and just reloads them.
            if (m_TeamAInfos == null)
            {
                m_TeamAInfos = new TeamInfos();
            }
            m_TeamAInfos.LoadPlayerData();

            if (m_TeamBInfos == null)
            {
                m_TeamBInfos = new TeamInfos();
            }
            m_TeamBInfos.LoadRandomData();

            // Only team A gets the player's own colour and skin here.
            SetCharactersSkinsTo(Team.A, m_TeamAInfos.ColorData, m_TeamAInfos.SkinData);
            if (!m_RegisterToColorChange)
            {
                m_InventoryManager.OnTeamColorChanged += OnTeamColorChanged;
                m_RegisterToColorChange = true;
            }
        }
        else if (_Gamephase == GamePhase.KICKOFF)
        {
            // Team B may be re-matchmade before the names are shown.
            DefineOpponentTeamType();
            DisplayNames();
        }
        if (_Gamephase == GamePhase.TOUCHDOWN)
        { AllowPlayersCollision(false); }
        else { AllowPlayersCollision(true); }
    }

    /// <summary>
    /// Reloads team A's infos instead of using the passed colour, then relabels every player of
    /// both teams with its team's colour.
    /// </summary>
    private void OnTeamColorChanged(TeamColorData _NewColor)
    {
        List<Player> players = GetPlayers();
        m_TeamAInfos.LoadPlayerData();

        for (int i = 0; i < players.Count; i++)
        {
            TeamInfos infos = players[i].Team == Team.A ? m_TeamAInfos : m_TeamBInfos;

            Debug.Log("text   33333 = " + GetName(players[i].Team, players[i].IsLeader));
            SetLabel(players[i], GetName(players[i].Team, players[i].IsLeader), infos.ColorData);
        }
    }

    /// <summary>
    /// The choice depends on how many matches have been played. With 0 or 1 played, an easy Rank
    /// matchmaking is used. With 2 to 4 played, team B keeps its current setup. From 5 on, the
    /// cohort decides.
    /// </summary>
    public void DefineOpponentTeamType()
    {
        if (SingletonMB<GameTracker>.Instance.NbMatchPlayed <= 1)
        {
            m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Rank, true, DifficultyVersion.V1Easy, 99);
            SetTeamControllers(Team.B, m_TeamB);
            return;
        }

        if (IsBetweenGame2And4) return;
        string cohort = CyveBex.GetPlayerCohort();

        if (cohort != null)
        {
            switch (cohort)
            {
                // Each known cohort label gets Skill matchmaking at V2Medium, passing the number
                // in the label as the last argument. An unknown label or a null cohort falls back
                // to Rank at V1Medium.
                case ("With_WinRate90"):
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Skill, false, DifficultyVersion.V2Medium, 90);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;

                case ("With_WinRate80"):
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Skill, false, DifficultyVersion.V2Medium, 80);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;

                case ("With_WinRate70"):
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Skill, false, DifficultyVersion.V2Medium, 70);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;

                case ("With_WinRate50"):
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Skill, false, DifficultyVersion.V2Medium, 50);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;

                case ("With_WinRate30"):
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Skill, false, DifficultyVersion.V2Medium, 30);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;

                default:
                    m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Rank, true, DifficultyVersion.V1Medium, 99);
                    SetTeamControllers(Team.B, m_TeamB);
                    break;
            }
        }
        else
        {
            m_TeamB = m_TeamGenerator.Matchmaking(MatchmakingType.Rank, true, DifficultyVersion.V1Medium, 99);
            SetTeamControllers(Team.B, m_TeamB);
        }
    }

    /// <summary>
    /// Reuses existing TeamInfos if present, reloads them and builds the random teams. It then sets
    /// the banners and shows every label.
    /// </summary>
    public void Initialize()
    {
        if (m_TeamAInfos == null)
        {
            m_TeamAInfos = new TeamInfos();
        }
        m_TeamAInfos.LoadPlayerData();

        if (m_TeamBInfos == null)
        {
            m_TeamBInfos = new TeamInfos();
        }
        m_TeamBInfos.LoadRandomData();

        SetupRandomTeams();
        SetTeamBanners(m_TeamAInfos, m_TeamBInfos);
        DisplayNames();
    }

    public void SetOpponentsSkin()
    {
        // Colour and skin are looked up from team B's IDs through the inventory.
        SetCharactersSkinsTo(Team.B, m_InventoryManager.GetTeamColor(m_TeamBInfos.ColorID), m_InventoryManager.GetPlayerSkin(m_TeamBInfos.SkinID));
    }

    /// <summary>
    /// Copies the equipped colour and skin IDs, the user's name and the current rank into team A's
    /// infos.
    /// </summary>
    private void GetTeamInfos()
    {
        m_TeamAInfos.ColorID = m_InventoryManager.GetEquippedID(ShopView.EShopCategory.COLOR);
        m_TeamAInfos.SkinID = m_InventoryManager.GetEquippedID(ShopView.EShopCategory.SKIN);
        m_TeamAInfos.Name = m_UserInfo.Name;
        m_TeamAInfos.Rank = SingletonMB<RankingManager>.Instance.CurrentRank().Rank;
    }

    private void SetTeamBanners(TeamInfos _TeamA, TeamInfos _TeamB)
    {
        SingletonMB<ProgressionView>.Instance.DisplayBanner(Team.A, _TeamA.RankIcon, _TeamA.Name);
        SingletonMB<ProgressionView>.Instance.DisplayBanner(Team.B, _TeamB.RankIcon, _TeamB.Name);
    }

    #region FUNC TOOLS
    /// <summary>
    /// Only the Human player becomes the user that the HUD, camera and stats follow.
    /// </summary>
    private void SetHumanPlayer(Player _User)
    {
        if (_User.PlayerType != PlayerType.Human) { return; }
        m_User = _User;
        m_BallHUD.m_Player = _User;
        m_MainCamera.m_Player = _User;
        // The recorder is added before the lookup below. GetComponentInChildren also searches the
        // object itself, so it finds the new component.
        AddStatsRecorder(_User, _User.PlayerType);
        _User.m_StatsRecorder = _User.GetComponentInChildren<StatsRecorder>();
    }

    private PlayerType DefinePlayerType(int _Index, Team _Team)
    {
        // Index 0 on team A is Human, and index 0 on team B is Boss or FakeHuman. Every other
        // index is IA.
        if (_Index == 0) { if (_Team == Team.A) return PlayerType.Human; return m_BossTeamActive ? PlayerType.Boss : PlayerType.FakeHuman; }
        else { return PlayerType.IA; }
    }

    private Player SetPlayer(Team _Team, PlayerType _PlayerType, int _PlayerIndex)
    {
        // The index must be below this team's spawner count.
        Spawner[] spawns = m_TeamSpawnManager.Spawns(_Team);

        Player player = Instantiate(m_PlayerPrefab, spawns[_PlayerIndex].transform.position, Quaternion.identity).GetComponent<Player>();
        player.Team = _Team;
        player.PlayerType = _PlayerType;
        player.IsLeader = _PlayerIndex == 0;
        TeamInfos infos = _Team == Team.A ? m_TeamAInfos : m_TeamBInfos;
        // Reads the team's TeamInfos IDs, so they must be loaded before any player is created.
        player.SkinController.InitializeCharacterSkin(m_InventoryManager.GetTeamColor(infos.ColorID), m_InventoryManager.GetPlayerSkin(infos.SkinID));
        player.m_SpawnPosition = spawns[_PlayerIndex].transform;
        return player;
    }

    private void SetLabel(Player _Player, string _Name, TeamColorData _Data)
    {
        _Player.m_Label.SetLabel(_Data, _Name);
        _Player.m_Label.SetLeader(_Player.IsLeader);
        // The enum name prefixes the object name. For example, team A with the name "Rex" becomes
        // "A | Rex".
        _Player.gameObject.name = _Player.Team + " | " + _Name;
    }

    private void AddStatsRecorder(Player _Player, PlayerType _PlayerType)
    {
        if (_PlayerType == PlayerType.Human)
            _Player.gameObject.AddComponent(typeof(StatsRecorder));
    }
    #endregion
    #endregion

    #region GETTERS
    /// <summary>
    /// Returns a new list, in m_Players order, holding only that team's players.
    /// </summary>
    public List<Player> GetPlayersFrom(Team _Team)
    {
        return m_Players.FindAll(x => x.Team == _Team);
    }
    public void Reset()
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            // Each player is put in the Bumped state, then respawned, and then its move system is
            // reset.
            m_Players[i].State = MoveState.Bumped;
            m_Players[i].Respawn();
            m_Players[i].m_MoveSystem.Reset();
        }
    }
    public void AllowPlayersCollision(bool _IsAllowed)
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].m_MoveSystem.m_PhysicBody.CollisionActive = _IsAllowed;
        }
    }
    public void AllowPlayersMovement()
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].State = MoveState.Run;
            m_Players[i].m_MoveSystem.m_PhysicBody.MovementActive = true;
        }
    }
    public void DisplayNames()
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].m_Label.Show();
        }
    }

    public void ScaleCharacters(float _Size)
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].transform.localScale = Vector3.one * _Size;
        }
    }

    public void SetCharactersSkinsTo(Team _Team, TeamColorData _ColorData, PlayerSkinData _SkinData)
    {
        List<Player> players = GetPlayersFrom(_Team);
        for (int i = 0; i < players.Count; i++)
        {
            players[i].SkinController.InitializeCharacterSkin(_ColorData, _SkinData);
        }
    }
    /// <summary>
    /// Returns the live list itself, so callers' changes affect this manager.
    /// </summary>
    public List<Player> GetPlayers()
    {
        return m_Players;
    }
    /// <summary>
    /// Called with no argument, it shows players; with false, it hides them.
    /// </summary>
    public void DisplayPlayers(bool _Active = true)
    {
        for (int i = 0; i < m_Players.Count; i++)
        {
            m_Players[i].gameObject.SetActive(_Active);
        }
    }
    #endregion

    #region SETTERS
    public void BumpPlayersAwayFromTarget(List<Player> _Players, Transform _Target, float _Strength)
    {
        for (int i = 0; i < _Players.Count; i++)
        {
            // Points from the target to the player and is normalized, so _Strength alone sets the
            // speed. A player at the same flattened position as the target gets a zero direction.
            Vector3 dir = (_Players[i].transform.position.Flat() - _Target.position.Flat()).normalized;
            _Players[i].m_MoveSystem.m_PhysicBody.BumpDirection = dir;
            _Players[i].m_MoveSystem.m_PhysicBody.BumpSpeed = _Strength;
            _Players[i].State = MoveState.Bumped;
        }
    }
    #endregion
}
