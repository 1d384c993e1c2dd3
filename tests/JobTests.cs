/*
 * Plays the game from its start through the Game harness, as a player would. Each test builds a
 * Game, sometimes with a first argument that picks the setup (such as "With_AB10_TwoQuarters60s")
 * and a prefs file from Game.SavedPrefs. It then presses buttons, runs text commands and waits,
 * and checks the screen text from Show, the phase, singletons such as UserInfo.Instance, and saved
 * prefs. JobTests starts a new Game in every test. StreakMatchTests plays one default match in a
 * class fixture and lets each test check a different part of what was recorded.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using History;
using Managers;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs, played from the start as a player would: buttons, swipes, waits, typing, debug options.
/// </summary>
public class JobTests
{
    [Fact]
    public void BootShowsTheSavedRankXpAndCurrencyOnTheMainMenu()
    {
        // With 84 XP, Rookie's 10 and Amateur's 25 are used up (84 - 35 = 49), which leaves 49 of
        // Pro's 50: that is the XpText expected.
        var game = new Game(null, Game.SavedPrefs("{\"xp\":84,\"currency\":25}"));

        Assert.Equal(GamePhase.MAIN_MENU, game.Phase);
        string screen = game.Show();
        Assert.Contains("RankNameText \"Pro\"", screen);
        Assert.Contains("XpText \"49/50\"", screen);
        Assert.Contains("CurrencyText \"25\"", screen);
    }

    [Fact]
    public void DebugOptionBecomeChampionShowsTheChampionLevelAfterARestart()
    {
        var game = new Game();

        // The option is followed by Restart, and the checks read the reloaded scene: the rank
        // shows Legend with champion level 10.
        game.Run("option BecomeChampion", "option Restart");

        // The reloaded scene has started: its main menu alone is on screen, and a match starts at once.
        string screen = game.Show();
        Assert.Contains("RankNameText \"Legend 10\"", screen);
        // Nothing of the tournament may be left from the replaced scene, and PlayButton must lead
        // straight to kickoff.
        Assert.DoesNotContain("TournamentView", screen);
        game.Press("PlayButton");
        Assert.Equal(GamePhase.KICKOFF, game.Phase);
    }

    [Fact]
    public void RemoteSettingsGiveTheRemoteCohort()
    {
        // The variable is set before the Game is built, and the finally block clears it so that
        // later Games in the process start without it.
        Environment.SetEnvironmentVariable("GAME_REMOTE_VERSION", "WithPass");
        try
        {
            Assert.Contains("remote WithPass", new Game().Show());
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_REMOTE_VERSION", null);
        }
    }

    [Fact]
    public void PlayersAreNamedFromTheNamePool()
    {
        new Game();

        // Each other player's name is checked with its first four characters cut off, so only the
        // rest must come from the Data/Names pool; the Distinct check fails if all ten got the
        // same name.
        var pool = Resources.Load<RandomizeSuite.StringPool>("Data/Names").strings;
        Player[] others = UnityEngine.Object.FindObjectsOfType<Player>().Where(_Player => !_Player.IsLeader).ToArray();
        Assert.Equal(10, others.Length);
        Assert.All(others, _Player => Assert.Contains(_Player.name.Substring(4), pool));
        Assert.True(others.Select(_Player => _Player.name).Distinct().Count() > 1);
    }

    [Fact]
    public void CareerShowsTheStatsAndKeepsTheTypedNicknameApartFromTheTeamLabels()
    {
        var game = new Game();

        game.Press("CarreerButton");
        Assert.Contains("StatName \"MATCHES PLAYED\"", game.Show());
        // A type command with no text still leaves You saved as the nickname; the typed Rocky then
        // replaces it in PlayerPrefs.
        game.Run("type NicknameInputField");
        Assert.Equal("You", game.Pref("nickname"));
        game.Run("type NicknameInputField Rocky");
        Assert.Equal("Rocky", game.Pref("nickname"));

        // The program started again on the same PlayerPrefs file.
        game = new Game(null, game.Prefs);
        game.Press("CarreerButton");
        string screen = game.Show();
        // After the restart the field shows the saved nickname, while the user label and team A's
        // name in the match keep the fixed team label and do not take the nickname.
        Assert.Contains("NicknameInputField [\"Rocky\"]", screen);
        Assert.Contains("UserName \"己方战队\"", screen);
        game.Press("StartButton");
        Assert.Contains("NameTeamA \"己方战队\"", game.Show());
    }

    [Fact]
    public void ShopBuysWithEnoughCurrencyOnlyAndTheNextMatchUsesTheEquippedColour()
    {
        // From 25, the first colour item costs 10, which leaves 15, and its color1_u flag is saved
        // as 1.
        var game = new Game(null, Game.SavedPrefs("{\"currency\":25}"));

        game.Press("ShopButton");
        game.Press("ColorTab");
        game.Press("Item1");
        game.Press("BuyButton");
        Assert.Equal(15, UserInfo.Instance.Currency);
        Assert.Equal("1", game.Pref("color1_u"));

        // The first ball item is not bought from the 15 left: the currency does not change and no
        // ball1_u key is written.
        game.Press("BallTab");
        game.Press("Item1");
        game.Press("BuyButton");
        Assert.Equal(15, UserInfo.Instance.Currency);
        Assert.Null(game.Pref("ball1_u"));

        game.Press("BackButton");
        game.Press("PlayButton");
        Assert.Contains("team A (Color1, Skin0)", game.Show());
    }

    [Fact]
    public void PurchasesGrantNothingUnlessBillingAnswersPaid()
    {
        var game = new Game();

        game.Press("IAPButton");
        // Run returns text that says why a press did nothing; here the diamonds button cannot be
        // used.
        Assert.Contains("DiamondsButton is not interactable", game.Run("press DiamondsButton"));
        // The subscription button is hidden by CurrencyView.Start; the popup opens as that button would.
        CurrencyView.Instance.ShowSubscriptionPopup();
        game.Press("WeeklyButton");
        // Unless billing answers paid, the purchase shows as failed, no currency is granted and
        // the subscription phase stays.
        Assert.Contains("RewardText \"PURCHASE FAILED\"", game.Show());
        Assert.Equal(0, UserInfo.Instance.Currency);
        Assert.Equal(GamePhase.SUBSCRIPTION, game.Phase);

        // Makes the next purchase succeed, so the second press grants 100 diamonds and goes back
        // to the main menu.
        CyveBex.CompleteNextPurchaseForTest();
        game.Press("WeeklyButton");

        Assert.Equal(100, UserInfo.Instance.Currency);
        Assert.Contains("RewardText \"+100 DIAMONDS\"", game.Show());
        Assert.Equal(GamePhase.MAIN_MENU, game.Phase);
    }

    [Fact]
    public void TimeBreakPlaysTwoHalvesWithABreakAndOffersExtraTimeAfterADefeat()
    {
        var game = new Game("With_AB10_TwoQuarters60s");
        // Stronger opponents, so that standing still loses.
        game.Run("option BecomeChampion", "option Restart", "wait 0.5");
        game.Press("PlayButton");
        Assert.Contains("GameModeText \"上半场\"", game.Show());

        // With no input, the first touchdown is team B's.
        game.WaitUntil(60, GamePhase.TOUCHDOWN);
        Assert.Contains("ScoreTeamB \"1\"", game.Show());
        Assert.Contains("Title:TouchDownIMG", game.Show());

        // The half ends through ENDTIME into the break; Phases is searched for ENDTIME because the
        // current phase has already moved on.
        game.WaitUntil(70, GamePhase.GAME_MODE_BREAK);
        Assert.Contains(GamePhase.ENDTIME, game.Phases);
        Assert.Contains("(HalfTime)", game.Show());
        game.Press("SkipButton");
        // Skipping the break starts the second half on a fresh clock, at most 2 seconds below the
        // full GameDuration.
        Assert.InRange(GameManager.Instance.TimeLeft, GameManager.Instance.GameDuration - 2, GameManager.Instance.GameDuration);
        Assert.Contains("GameModeText \"下半场\"", game.Show());

        game.WaitUntil(90, GamePhase.EXTRATIME);
        Assert.True(GameManager.Instance.ScoreTeamB > GameManager.Instance.ScoreTeamA);
        // After a lost second half extra time is offered; RVButton takes it, and play restarts
        // from kickoff with 25 to 32 seconds on the clock.
        game.Press("RVButton");

        Assert.Equal(GamePhase.KICKOFF, game.Phase);
        Assert.InRange(GameManager.Instance.TimeLeft, 25, 32);
    }

    [Fact]
    public void BestOfThreeIsWonAfterTwoWonGames()
    {
        var game = new Game("With_AB12_BestOfThree60s");
        game.Press("PlayButton");
        Assert.Contains("GameModeText \"1ST MATCH\"", game.Show());

        // The first game must be won before the break shows the victory image; two won games end
        // the series with progression 2.
        game.PlayUntil(GamePhase.GAME_MODE_BREAK);
        Assert.Contains("(VictoryImage)", game.Show());
        game.Press("SkipButton");
        Assert.Contains("GameModeText \"2ND MATCH\"", game.Show());
        game.PlayUntil(GamePhase.SUCCESS, GamePhase.FAILURE);

        Assert.Equal(GamePhase.SUCCESS, game.Phase);
        Assert.Equal(2, GameModeManager.Instance.GameMode.GetPlayerProgression());
    }

    [Fact]
    public void TournamentWinLeadsToTheOverviewAndTheNextMatch()
    {
        var game = new Game("With_AB_Tournament60s");
        game.Press("PlayButton");

        // A won tournament match leads to the overview, and NextMatchButton starts round step 1
        // with the score back to 0.
        game.PlayUntil(GamePhase.SUCCESS, GamePhase.FAILURE);
        Assert.Equal(GamePhase.SUCCESS, game.Phase);
        game.Press("ContinueButton");
        Assert.Equal(GamePhase.TOURNAMENT_OVERVIEW, game.Phase);
        Assert.Contains("CupText \"锦标赛\"", game.Show());
        game.Press("NextMatchButton");

        Assert.Equal(GamePhase.KICKOFF, game.Phase);
        Assert.Equal(1, TournamentManager.Instance.TournamentInfos.Step);
        Assert.Equal(0, GameManager.Instance.ScoreTeamA);
    }
}

/// <summary>
/// One match of the default mode (a streak of five touchdowns) played by swipes, then the menu and
/// the career: each test checks one job on what that play-through showed.
/// </summary>
public class StreakMatchTests : IClassFixture<StreakMatchTests.Played>
{
    /// <summary>
    /// Plays the match once and keeps the screens, the log and the prefs file text. xUnit builds it
    /// once for the class and gives every test the same instance, so the tests only read these
    /// fields.
    /// </summary>
    public class Played
    {
        public readonly string Result, Menu, Career, Log, Prefs;
        public readonly GamePhase End;
        public readonly History.Match Saved;

        public Played()
        {
            var game = new Game();
            game.Press("PlayButton");
            game.PlayUntil(GamePhase.SUCCESS, GamePhase.FAILURE);
            End = game.Phase;
            game.Run("wait 3");
            Result = game.Show();
            game.Press("ContinueButton");
            game.Run("wait 0.5");
            Menu = game.Show();
            // Single fails unless exactly one match was saved in the history that the menu scene
            // loaded.
            Saved = HistoryManager.Instance.MatchHistory.Single();
            game.Press("CarreerButton");
            Career = game.Show();
            Log = game.Log.ToString();
            Prefs = System.IO.File.ReadAllText(game.Prefs);
        }
    }

    private readonly Played m_Played;

    public StreakMatchTests(Played _Played)
    {
        m_Played = _Played;
    }

    /// <summary>
    /// Gives the largest whole number captured by the pattern's first group over all matches, or 0
    /// when nothing matches: Tackles "2" and Tackles "5" give 5.
    /// </summary>
    private static int Max(string _Text, string _Pattern)
        => Regex.Matches(_Text, _Pattern).Select(_Match => int.Parse(_Match.Groups[1].Value)).DefaultIfEmpty(0).Max();

    [Fact]
    public void MatchBySwipesEndsOnTheSuccessScreen()
    {
        Assert.Equal(GamePhase.SUCCESS, m_Played.End);
        Assert.Contains("SuccessView: [ContinueButton]", m_Played.Result);
    }

    [Fact]
    public void WonMatchAddsXpAndTheRankUp()
    {
        // 20 XP fits five wins at 4 XP each. From 0 XP, Rookie's 10 are used up and Amateur shows
        // 10 of 25.
        Assert.Contains("XpEarnedText \"+20 XP\"", m_Played.Result);
        Assert.Contains("RankNameText \"Amateur\"", m_Played.Menu);
        Assert.Contains("XpText \"10/25\"", m_Played.Menu);
        Assert.Contains("CurrencyText \"10\"", m_Played.Menu);
    }

    [Fact]
    public void MatchIsSavedInTheHistoryAndReloadedInTheNextScene()
    {
        Assert.Contains("history 1 matches, win rate 1.00", m_Played.Menu);
        Assert.Equal(MatchResult.Success, m_Played.Saved.Result);
        Assert.True(m_Played.Saved.IsCompleted);
    }

    [Fact]
    public void InterstitialRunsBeforeTheNextGame()
    {
        // Only the log after the last ContinueButton press is searched, so the interstitial line
        // must come from that press.
        Assert.Contains("[CyveBex] interstitial: no ad shown", m_Played.Log.Substring(m_Played.Log.LastIndexOf("> press ContinueButton")));
        Assert.Contains("MainMenuView: [PlayButton]", m_Played.Menu);
    }

    [Fact]
    public void AnalyticsEventsAreSent()
    {
        Assert.Contains("[GameAnalytics] design event: touchdownstreak:complete", m_Played.Log);
        Assert.Contains("[GameAnalytics] design event: game:score 1", m_Played.Log);
    }

    [Fact]
    public void UsersTacklesAreCounted()
    {
        Assert.True(Max(m_Played.Result, "Tackles \"(\\d+)\"") > 0);
        // Tackles must be counted in three places: on the result screen, in the analytics event
        // and in the career stats.
        Assert.True(Max(m_Played.Log, @"design event: player:bumps (\d+)") > 0);
        Assert.True(Max(m_Played.Career, "StatName \"TACKLES\", Value \"(\\d+)\"") > 0);
    }

    [Fact]
    public void PlayUnlocksItemsWithThePopupButNotCurrencyItems()
    {
        // skin2_u and color3_u are unlocked by play and saved as 1, with the unlock popup shown;
        // color1_u, a currency item in the shop test, stays locked.
        Assert.Contains("\"skin2_u\":1", m_Played.Prefs);
        Assert.Contains("\"color3_u\":1", m_Played.Prefs);
        Assert.DoesNotContain("\"color1_u\":1", m_Played.Prefs);
        Assert.Contains("UnlockItemPopup <Unlock>", m_Played.Result);
    }
}
