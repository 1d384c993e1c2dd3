/*
 * Checks the single rules that the played jobs rest on: mode results and XP, the clock, turning
 * and tackles, unlocks, ranks, history, purchase events, the tournament, matchmaking and map
 * lookups. Most tests build a Game only so that the scene's singletons such as
 * GameManager.Instance and GameModeManager.Instance exist. They then call mode or manager methods
 * directly instead of playing, and write the scores straight into GameManager's fields with
 * Game.Set. Tests that build their own components start from Game.Fresh, whose returned prefs path
 * can be passed back to load the same saved data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using History;
using Managers;
using UnityEngine;
using Xunit;
using Method = UnlockableData.EUnlockingMethod;

/// <summary>
/// The rules that the jobs rest on, on the game's classes as the scene joins them, or alone where
/// they stand alone.
/// </summary>
public class RuleTests
{
    // GAME MODES ---------------------------------------------------------------------------

    /// <summary>
    /// _Touchdowns: the scoring team of each round, in order.
    /// </summary>
    [Theory]
    [InlineData("AABAAAA", true, MatchResult.Success, 25)]
    [InlineData("BAB", false, MatchResult.Defeat, 6)]
    public void TouchdownStreakIsWonAtFiveAndPaysFourXpAWinAndOneALoss(string _Touchdowns, bool _Over, MatchResult _Result, int _XP)
    {
        new Game();
        var mode = (TouchdownStreakMode)GameModeManager.Instance.GameMode;
        mode.OnGameInit();

        // In AABAAAA, six A touchdowns and one B pay 6 × 4 + 1 = 25 XP; in BAB, one win and two
        // losses pay 4 + 2 = 6, and the match is not over.
        foreach (char team in _Touchdowns)
            mode.OnTouchDown(team == 'A' ? Team.A : Team.B);

        Assert.Equal(_Over, mode.IsOver());
        Assert.Equal(_Result, mode.MatchResult);
        Assert.Equal(_XP, mode.GetRewardXP(_Result));
    }

    /// <summary>
    /// The XP in these rows is 10 for a win or 1 otherwise, plus team A's score: 3-1 gives 10 + 3 =
    /// 13 and 1-1 gives 1 + 1 = 2. With 10 seconds left after the last half, the match goes on
    /// unless a golden goal is forced.
    /// </summary>
    [Theory]
    [InlineData(1, 0, false, 2, 0, false, MatchResult.Success, 12)]
    [InlineData(2, 10, false, 0, 0, false, MatchResult.Draw, 1)]
    [InlineData(2, 0, false, 3, 1, true, MatchResult.Success, 13)]
    [InlineData(2, 10, true, 1, 1, true, MatchResult.Draw, 2)]
    [InlineData(2, 0, false, 0, 2, true, MatchResult.Defeat, 1)]
    public void TimeBreakIsOverAfterTheLastHalfOrAtAGoldenGoalAndPaysTheScore(int _Halves, int _TimeLeft, bool _GoldenGoal, int _ScoreA, int _ScoreB,
        bool _Over, MatchResult _Result, int _XP)
    {
        new Game("With_AB10_TwoQuarters60s");
        GameManager manager = GameManager.Instance;
        var mode = (TimeBreakMode)GameModeManager.Instance.GameMode;
        mode.OnGameInit();

        // Each OnGameOver closes one half, so _Halves 2 means the last half is done.
        for (int i = 0; i < _Halves; i++)
            mode.OnGameOver();
        manager.SetTime(_TimeLeft);
        if (_GoldenGoal)
            manager.ForceGoldenGoal();
        Game.Set(manager, "m_ScoreTeamA", _ScoreA);
        Game.Set(manager, "m_ScoreTeamB", _ScoreB);

        Assert.Equal(_Over, mode.IsOver());
        Assert.Equal(_Result, mode.MatchResult);
        Assert.Equal(_XP, mode.GetRewardXP(_Result));
    }

    /// <summary>
    /// _Games: each game's end, A won, B lost, D drawn, or X extra time taken.
    /// </summary>
    [Theory]
    [InlineData("AA", true, MatchResult.Success, 2)]
    [InlineData("ABB", true, MatchResult.Defeat, 3)]
    [InlineData("AD", false, MatchResult.Defeat, 1)]
    [InlineData("BBX", false, MatchResult.Defeat, 1)]
    public void BestOfThreeIsOverAtTwoWonGamesAndExtraTimeTakesBackALoss(string _Games, bool _Over, MatchResult _Result, int _Step)
    {
        new Game("With_AB12_BestOfThree60s");
        var mode = (BestOfSeriesMode)GameModeManager.Instance.GameMode;
        mode.OnGameInit();

        // A draw leaves the step where it was (AD stays at 1), and X takes back the loss before it
        // (BBX goes back to step 1 and is not over); ABB needs all three games, so its step is 3.
        foreach (char game in _Games)
        {
            // D and X set both scores to 0, so those games are even.
            Game.Set(GameManager.Instance, "m_ScoreTeamA", game == 'A' ? 1 : 0);
            Game.Set(GameManager.Instance, "m_ScoreTeamB", game == 'B' ? 1 : 0);
            if (game == 'X')
                mode.OnLoadExtraTime();
            else
                mode.OnGameOver();
        }

        Assert.Equal(_Over, mode.IsOver());
        Assert.Equal(_Result, mode.MatchResult);
        Assert.Equal(_Step, mode.GetCurrentStep());
    }

    // CLOCK ------------------------------------------------------------------------------------

    [Fact]
    public void ClockRunsDownEachHalfThenOvertimeCountsUpUntilTheGoldenGoal()
    {
        var game = new Game("With_AB10_TwoQuarters60s");
        GameManager manager = GameManager.Instance;
        game.Press("PlayButton");
        game.Run("wait 3");
        // 90 game seconds in 60: a tick every 2/3 s.
        Assert.InRange(manager.TimeLeft, 84, 86);

        // SetTime(1) brings each half to one second before its end; with no score after both
        // halves, the match goes to golden-goal overtime.
        manager.SetTime(1);
        game.WaitUntil(5, GamePhase.GAME_MODE_BREAK);
        game.Press("SkipButton");
        manager.SetTime(1);
        game.WaitUntil(5, GamePhase.OVERTIME);
        Assert.Equal(0, manager.ScoreTeamA + manager.ScoreTeamB);
        Assert.True(manager.IsGoldenGoal());
        Assert.Contains("Title:GoldenGoalIMG", game.Show());

        game.Press("ContinueButton");
        game.Run("wait 3");
        // In overtime the clock counts up: 3 s at the same rate is 4.5 ticks, hence 4 to 6.
        Assert.InRange(manager.TimeLeft, 4, 6);
        // EXTRATIME is listed too because the golden goal may be conceded; either way exactly one
        // goal has been scored.
        game.PlayUntil(GamePhase.SUCCESS, GamePhase.FAILURE, GamePhase.EXTRATIME);
        Assert.Equal(1, manager.ScoreTeamA + manager.ScoreTeamB);
    }

    [Fact]
    public void DrawWithOvertimeOffEndsTheMatchAsLost()
    {
        var game = new Game("With_AB10_TwoQuarters60s");
        GameManager manager = GameManager.Instance;
        // With this option false, 0-0 after the second half ends in FAILURE instead of overtime.
        game.Run("option GoaldenGoal false");
        game.Press("PlayButton");

        manager.SetTime(1);
        game.WaitUntil(5, GamePhase.GAME_MODE_BREAK);
        game.Press("SkipButton");
        manager.SetTime(1);

        game.WaitUntil(5, GamePhase.SUCCESS, GamePhase.FAILURE);
        Assert.Equal(GamePhase.FAILURE, game.Phase);
        Assert.Equal(0, manager.ScoreTeamA + manager.ScoreTeamB);
    }

    // MOVES AND TACKLES ------------------------------------------------------------------------

    [Fact]
    public void TurnRateFallsFromTheMaxAtRestToTheMinAtFullSpeed()
    {
        new Game();
        PhysicBody body = PlayerManager.Instance.GetPlayers()[0].m_MoveSystem.m_PhysicBody;

        body.Speed = 0f;
        Assert.Equal(body.MaxAngularSpeed, body.AngularSpeed);
        body.Speed = body.MaxSpeed;
        Assert.Equal(body.MinAngularSpeed, body.AngularSpeed);
    }

    /// <summary>
    /// In the menu, where only the body set moving moves: a player of team A (the user, or an AI
    /// player) runs into an AI opponent standing in front of it, facing it or turned away.
    /// </summary>
    [Theory]
    [InlineData(false, MoveState.Sprint, MoveState.Run, false, TackleResult.Success, TackleResult.Failure, MoveState.Bumped, MoveState.Ragdoll)]
    [InlineData(false, MoveState.Run, MoveState.Run, false, TackleResult.Draw, TackleResult.Draw, MoveState.Bumped, MoveState.Bumped)]
    [InlineData(false, MoveState.Sprint, MoveState.Sprint, false, TackleResult.Success, TackleResult.Success, MoveState.Bumped, MoveState.Bumped)]
    [InlineData(false, MoveState.Run, MoveState.Run, true, TackleResult.Draw, TackleResult.Failure, MoveState.Bumped, MoveState.Ragdoll)]
    [InlineData(true, MoveState.Run, MoveState.Sprint, false, TackleResult.Failure, TackleResult.Success, MoveState.Bumped, MoveState.Bumped)]
    public void TackleOutcomeFollowsTheStatesAndTheSideHit(bool _User, MoveState _Runner, MoveState _Opponent, bool _TurnedAway,
        TackleResult _RunnerResult, TackleResult _OpponentResult, MoveState _RunnerAfter, MoveState _OpponentAfter)
    {
        new Game();
        List<Player> players = PlayerManager.Instance.GetPlayers();
        // The runner is a team A player, human when _User is set and AI otherwise; the opponent is
        // always an AI player of team B.
        Player runner = players.First(_Player => _Player.Team == Team.A && (_Player.PlayerType == PlayerType.Human) == _User);
        Player opponent = players.First(_Player => _Player.Team == Team.B && _Player.PlayerType == PlayerType.IA);
        var results = new List<TackleResult>[] { new List<TackleResult>(), new List<TackleResult>() };
        runner.m_MoveSystem.m_PhysicBody.OnTackleResult += (_Data, _Result) => results[0].Add(_Result);
        opponent.m_MoveSystem.m_PhysicBody.OnTackleResult += (_Data, _Result) => results[1].Add(_Result);

        // The opponent stands 10 units ahead on z: facing back means facing the runner, and facing
        // forward turns its back to it.
        Place(opponent, new Vector3(60f, 0f, 210f), _TurnedAway ? Vector3.forward : Vector3.back, _Opponent);
        PhysicBody body = Place(runner, new Vector3(60f, 0f, 200f), Vector3.forward, _Runner);
        body.MovementActive = true;
        body.DesiredDirection = Vector3.forward;
        body.DesiredSpeed = body.Speed = body.MaxSpeed;
        // Frames run until the runner reports a tackle, at most 60. In these rows a sprint beats a
        // run, equal states draw or both succeed, a hit from behind makes the struck AI fail into
        // ragdoll, and a beaten user ends bumped, not ragdolled.
        for (int i = 0; i < 60 && results[0].Count == 0; i++)
            EngineLoop.Frame();

        // Each side must report exactly one result, so a second tackle within the frames run fails
        // the test.
        Assert.Equal(new[] { _RunnerResult }, results[0]);
        Assert.Equal(new[] { _OpponentResult }, results[1]);
        Assert.Equal(_RunnerAfter, runner.State);
        Assert.Equal(_OpponentAfter, opponent.State);
    }

    /// <summary>
    /// Sets the player's world position, facing and move state, and returns the body the tackle
    /// listeners are on.
    /// </summary>
    private static PhysicBody Place(Player _Player, Vector3 _Position, Vector3 _Facing, MoveState _State)
    {
        _Player.transform.position = _Position;
        _Player.transform.rotation = Quaternion.LookRotation(_Facing, Vector3.up);
        _Player.State = _State;
        return _Player.m_MoveSystem.m_PhysicBody;
    }

    // UNLOCKS ----------------------------------------------------------------------------------

    private static UnlockableData Item(string _Key, Method _Method)
    {
        // Every item gets goal 3; Load comes after the key is set, so progress saved under that
        // key is read back, which the unlock reload test relies on.
        var item = ScriptableObject.CreateInstance<UnlockableData>();
        item.m_Key = _Key;
        item.m_UnlockingMethod = _Method;
        item.m_UnlockingGoal = 3;
        item.Load();
        return item;
    }

    [Theory]
    [InlineData(Method.CURRENCY, true, false)]
    [InlineData(Method.TACKLE, false, true)]
    public void OnlyCurrencyItemsAreBoughtAndOnlyOthersUnlockAtTheirGoal(Method _Method, bool _Bought, bool _Reached)
    {
        Game.Fresh();
        UnlockableData bought = Item("bought", _Method), played = Item("played", _Method);

        // Buy unlocks only the CURRENCY item, and reaching the goal of 3 (2, then 1 more) unlocks
        // only the TACKLE item.
        bought.Buy();
        played.Progress += 2;
        Assert.False(played.Unlocked);
        played.Progress += 1;

        Assert.Equal(_Bought, bought.Unlocked);
        Assert.Equal(_Reached, played.Unlocked);
    }

    [Fact]
    public void LastLoginSavedUnderOneLanguageIsReadUnderAnother()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // fr-FR and en-US write numbers and dates differently (decimal comma against point,
            // day before month), so the login saved under one must be read under the other with no
            // exception in the log.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            string prefs = new Game().Prefs;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");

            Assert.DoesNotContain("Exception", new Game(null, prefs).Log.ToString());
        }
        finally
        {
            // Restored in finally so that later tests run under the culture they started with.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void UnlockIsAnnouncedAndSavedWithItsProgressAndNoveltyForTheNextStart()
    {
        string prefs = Game.Fresh();
        UnlockableData unlocked = null;
        UnlockableData.OnDataUnlockedEvent listener = _Data => unlocked = _Data;
        UnlockableData.OnDataUnlocked += listener;
        UnlockableData item = Item("tackler", Method.TACKLE);
        item.Progress += 3;
        // The listener is removed right after the unlock, so the reloaded item below cannot set
        // it.
        UnlockableData.OnDataUnlocked -= listener;
        Assert.Same(item, unlocked);

        // Reloads from the same prefs file, so an item with the same key reads back unlocked,
        // marked new and with progress 3.
        Game.Fresh(prefs);
        UnlockableData again = Item("tackler", Method.TACKLE);

        Assert.True(again.Unlocked);
        Assert.True(again.Novelty);
        Assert.Equal(3f, again.Progress);
    }

    // RANKS ------------------------------------------------------------------------------------

    [Theory]
    [InlineData(9, "Rookie", 9, 0)]
    [InlineData(10, "Amateur", 0, 0)]
    [InlineData(84, "Pro", 49, 0)]
    [InlineData(2194, "Legend", 9, 10)]
    public void RankComesFromTheXpLeftAfterEachRankAndPastTheLastOneFromChampionLevels(int _XP, string _Name, int _Left, int _Champion)
    {
        Game.Fresh();
        // A RankingManager is built by hand and given the Ranks asset, so Rank needs no scene.
        RankingManager ranking = new GameObject("RankingManager").AddComponent<RankingManager>();
        ranking.m_RankData = Resources.Load<RankData>("Data/Ranks");

        // The rows pin the thresholds: Rookie ends at 10 XP, 84 XP is 49 past Rookie's 10 and
        // Amateur's 25, and 2194 XP is past the last rank at champion level 10 with 9 left.
        RankingInfo rank = ranking.Rank(_XP);

        Assert.Equal(_Name, rank.RankName);
        Assert.Equal(_Left, rank.Xp);
        Assert.Equal(_Champion, rank.ChampionLevel);
    }

    // HISTORY ----------------------------------------------------------------------------------

    [Fact]
    public void HistoryKeepsTheLastFiveMatchesAndSavesAMatchLeftUnfinishedAsForfeit()
    {
        string prefs = Game.SavedPrefs("{}");
        // Six matches are started and left at kickoff, each in a new Game on the same prefs; from
        // the sixth on, the count stays at 5.
        for (int i = 0; i < 6; i++)
        {
            new Game(null, prefs).Press("PlayButton");
            Assert.Equal(Math.Min(i + 1, 5), HistoryManager.Instance.MatchHistory.Count);
            EngineLoop.Quit();
        }

        // A last start on the same prefs finds every unfinished match saved as a completed
        // forfeit, so the win rate is 0.
        new Game(null, prefs);
        List<Match> history = HistoryManager.Instance.MatchHistory;

        Assert.Equal(5, history.Count);
        Assert.All(history, _Match => Assert.Equal(MatchResult.Forfeit, _Match.Result));
        Assert.All(history, _Match => Assert.True(_Match.IsCompleted));
        Assert.Equal(0f, HistoryManager.Instance.GetHistoryWinRate());
    }

    // PURCHASES AND ADS ------------------------------------------------------------------------

    [Fact]
    public void BannerLeavesThePersistentPremiumEventWhenTheGameSceneIsReloaded()
    {
        var game = new Game();
        game.Run("option Restart", "wait 0.5");

        Type type = typeof(FSMManager).Assembly.GetType("IAPManager");
        // IAPManager is found by name in the game's assembly, and its private onPremiumChanged
        // field is read from the component on Preload.
        var premiumChanged = (Delegate)type.GetField("onPremiumChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameObject.Find("Preload").GetComponent(type));
        // Each handler's target is cast to UnityEngine.Object and tested as a bool, which Unity
        // makes false for a destroyed object; a handler left by the replaced scene's banner, or a
        // static one, fails.
        Assert.All(premiumChanged.GetInvocationList(), _Handler => Assert.True((UnityEngine.Object)_Handler.Target));
    }

    // TOURNAMENT -------------------------------------------------------------------------------

    /// <summary>
    /// _Results: each match's end as GameManager.LoadGameOver raises it, W a win or L a loss.
    /// </summary>
    [Theory]
    [InlineData("WWWW", TournamentManager.EState.WON, 4, GamePhase.TOURNAMENT_VICTORY)]
    [InlineData("WL", TournamentManager.EState.LOST, 1, GamePhase.TOURNAMENT_OVERVIEW)]
    public void TournamentHalvesTheFieldAtEachWinUntilWonOrLost(string _Results, TournamentManager.EState _State, int _Step, GamePhase _Next)
    {
        var game = new Game("With_AB_TournamentFourQuarters40s");
        TournamentManager tournament = TournamentManager.Instance;

        foreach (char result in _Results)
        {
            FSMManager.Instance.ChangePhase(GamePhase.GAME);
            int step = tournament.TournamentInfos.Step;
            // 16 >> step teams are still in at each step: 16 at step 0, 8 at 1, 4 at 2 and 2 at 3.
            // Four wins reach step 4 and WON, and a loss at step 1 gives LOST.
            Assert.Equal(16 >> step, tournament.TournamentInfos.m_Teams.Count(_Team => _Team.Step >= step));
            FSMManager.Instance.ChangePhase(result == 'W' ? GamePhase.SUCCESS : GamePhase.FAILURE);
        }

        Assert.Equal(_State, tournament.m_State);
        Assert.Equal(_Step, tournament.TournamentInfos.Step);
        // Once a win or a loss ends the tournament, its info is no longer initialized, and
        // ContinueButton leads to the victory or back to the overview.
        Assert.False(tournament.TournamentInfos.Initialized);
        game.Press("ContinueButton");
        Assert.Equal(_Next, game.Phase);
    }

    [Fact]
    public void TournamentResumesAtItsSavedStepAfterARestart()
    {
        // One won match in a first Game moves the tournament to step 1; a second Game on the same
        // prefs must resume there against the same opponent.
        string prefs = new Game("With_AB_TournamentFourQuarters40s").Prefs;
        FSMManager.Instance.ChangePhase(GamePhase.GAME);
        FSMManager.Instance.ChangePhase(GamePhase.SUCCESS);
        string opponent = TournamentManager.Instance.GetCurrentEnemyTeam().Name;

        new Game("With_AB_TournamentFourQuarters40s", prefs);
        FSMManager.Instance.ChangePhase(GamePhase.GAME);

        Assert.Equal(1, TournamentManager.Instance.TournamentInfos.Step);
        Assert.Equal(opponent, TournamentManager.Instance.GetCurrentEnemyTeam().Name);
    }

    // MATCHMAKING AND MAP ----------------------------------------------------------------------

    [Fact]
    public void OpponentsAreFasterForAHigherRankAndSlowerForAHigherWinRate()
    {
        new Game();
        TeamGenerator generator = PlayerManager.Instance.GetComponent<TeamGenerator>();
        // Reads the first generated player's max speed for a rank matchmaking at V1Medium with the
        // given win rate.
        float Speed(int _WinRate) => generator.Matchmaking(MatchmakingType.Rank, false, DifficultyVersion.V1Medium, _WinRate)
            .Players[0].m_MoveCaracs.m_MovementCaracs.m_MaxSpeed;

        float rookie = Speed(50);
        // A win rate of 80 gives slower opponents than 50, and 185 XP, a higher rank than the
        // fresh start, gives faster ones.
        Assert.True(Speed(80) < rookie);
        RankingManager.Instance.XP = 185;
        Assert.True(Speed(50) > rookie);
    }

    [Fact]
    public void MapLookUpFindsTheNearObjectsNearestFirstAndLeavesOutTheAskingOne()
    {
        Game.Fresh();
        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        MappedObject At(float _X)
        {
            MappedObject mapped = new GameObject("At" + _X).AddComponent<MappedObject>();
            mapped.transform.position = new Vector3(_X, 0f, 0f);
            map.Register(mapped);
            return mapped;
        }
        // self is at 0 on x, and the others are at 8, 3 and 50.
        MappedObject self = At(0f), near = At(8f), nearer = At(3f), far = At(50f);
        var found = new List<GameObject>();

        map.FindEntities(self.gameObject, Vector3.zero, 100f, ref found, -1);
        // From self at the origin, nearer (3) comes before near (8); self is left out, and so is
        // far at 50 in this lookup.
        Assert.Equal(new[] { nearer.gameObject, near.gameObject }, found);
        Assert.False(map.IsEntityPresent(far.gameObject, far.transform.position, 100f, -1));

        far.transform.position = new Vector3(-4f, 0f, 0f);
        map.UpdateEntity(far);
        map.FindEntities(self.gameObject, Vector3.zero, 100f, ref found, -1);
        // After UpdateEntity, far at distance 4 sorts between nearer at 3 and near at 8.
        Assert.Equal(new[] { nearer.gameObject, far.gameObject, near.gameObject }, found);
    }
}
