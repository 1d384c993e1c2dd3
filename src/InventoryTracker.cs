/*
 * Turns game events into unlock progress on the inventory's items, and each event feeds only the
 * locked items whose unlocking method matches. StartTracking must run first: it restores the last
 * login date, subscribes to phase, rank, ball and currency events, and seeds currency progress;
 * CheckDays then counts a new play day. Per-match listeners on each player's move system are
 * attached when the GAME phase begins and removed on SUCCESS or FAILURE. Progress is either added
 * (counts, seconds, yards) or set outright (currency, rank). Items with a one-game timeframe are
 * zeroed at the end of every match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Managers;
using Presage;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryTracker
{
    #region Persistent Data

    private PersistentVariable<string> m_LastLoginPersistentDate;

    private DateTime m_LastLogin;

    private DateTime LastLogin
    {
        get => m_LastLogin;
        set
        {
            m_LastLogin = value;
            // "D" is the long date pattern, so the time of day is dropped; written and parsed back
            // under the invariant culture, so a change of the device's language keeps it readable.
            m_LastLoginPersistentDate.Value = m_LastLogin.ToString ("D", CultureInfo.InvariantCulture);
        }
    }

    #endregion

    private InventoryManager m_Inventory;
    private PlayerManager m_PlayerManager;
    private Ball m_Ball;
	private GameManager m_GameManager;

    private List<Player> m_TrackedPlayers;

    private bool m_Playing;

    private float m_PossessionTime;
    private float m_PickUpBallAt;

    public void StartTracking()
    {
        // Defaults to DateTime.MinValue, so the first CheckDays always counts a day; a date saved
        // under another culture reads as MinValue too.
        m_LastLoginPersistentDate = new PersistentVariable<string>("LastLogin", DateTime.MinValue.ToString ("D", CultureInfo.InvariantCulture));
        DateTime.TryParse(m_LastLoginPersistentDate.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out m_LastLogin);

        m_Inventory = SingletonMB<InventoryManager>.Instance;
        m_PlayerManager = SingletonMB<PlayerManager>.Instance;
        m_GameManager = SingletonMB<GameManager>.Instance;
        m_Ball = SingletonMB<Ball>.Instance;
        
        m_Playing = false;

        SingletonMB<FSMManager>.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        SingletonMB<RankingManager>.Instance.OnRankUp += OnRankUp;
        m_Ball.OnTouchDown += OnTouchDown;
        m_Ball.OnBallHolderChange += OnBallHolderChange;
        SingletonMB<UserInfo>.Instance.OnCurrencyChange += OnCurrencyChangeEvent;

        // Currency is an absolute amount, so progress is set rather than added.
        // OnCurrencyChangeEvent keeps it in step after this.
        SetUnlockProgression(SingletonMB<UserInfo>.Instance.Currency, UnlockableData.EUnlockingMethod.CURRENCY);
    }

    /// <summary>
    /// Compares day, month and year separately; for any later date at least one of them is greater.
    /// Example: last login 31 January, today 1 February: the day test fails but the month test
    /// passes, so one play day is added and today's date is stored.
    /// </summary>
    public void CheckDays()
    {
        if (LastLogin.Day < DateTime.Now.Day || LastLogin.Month < DateTime.Now.Month
                                             || LastLogin.Year < DateTime.Now.Year)
        {
            IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.PLAY_DAYS);
            LastLogin = DateTime.Now;
        }
    }

    /// <summary>
    /// Rank items hold the rank reached, so a rank-up sets progress to the new rank.
    /// </summary>
    private void OnRankUp(int _NewRank)
    {
        SetUnlockProgression(_NewRank, UnlockableData.EUnlockingMethod.REACH_RANK);
    }

    public void StartGameTracking()
    {
        m_PossessionTime = 0;
        // The player list is kept so UntrackPlayers later unsubscribes from the same players that
        // were subscribed.
        m_TrackedPlayers = m_PlayerManager.GetPlayers();
        TrackPlayers();
    }
    
    public void EndGameTracking()
    {
        // Counts the match, then zeroes the progress of locked items with the one-game timeframe,
        // so those goals must be met within a single match.
        IncreaseUnlockProgression(1f, UnlockableData.EUnlockingMethod.PLAYED_GAMES);
        UntrackPlayers();
        m_PossessionTime = 0f;
        ResetUnlockProgression(0, UnlockableData.EUnlockingTimeframe.ONE_GAME);
    }
    
    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        switch (_GamePhase)
        {
            case GamePhase.GAME:
                StartGameTracking();
                break;
            case GamePhase.SUCCESS:
                // The win is counted before EndGameTracking runs its one-game reset.
                IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.WIN);
                EndGameTracking();
                break;
            case GamePhase.FAILURE:
                EndGameTracking();
                break;
        }
    }

    private void TrackPlayers()
    {
        m_Playing = true;
        
        for (int i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall += OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy += OnBumpEnemy;
        }
    }

    private void UntrackPlayers()
    {
        m_Playing = false;

        for (int i = 0; i < m_TrackedPlayers.Count; i++)
        {
            m_TrackedPlayers[i].m_MoveSystem.OnInterceptBall -= OnInterceptBall;
            m_TrackedPlayers[i].m_MoveSystem.OnBumpEnemy -= OnBumpEnemy;
        }
    }
    
    private void OnBumpEnemy(Player _Player)
    {
        // Only tackles by the human-controlled player count.
        if (_Player != null && _Player.PlayerType == PlayerType.Human)
            IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.TACKLE);
    }
    
    private void OnInterceptBall(Player _Player)
    {
        if (_Player != null && _Player.PlayerType == PlayerType.Human)
            IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.INTERCEPTION);
    }
    
    private void OnBallHolderChange(Player _Holder, Player _LastHolder, float _YardPosition)
    {
        // m_PossessionTime of 0 means no pickup is pending. When the Human holder loses the ball,
        // the seconds held and the yards gained are added. Example: picked up at yard 20 and lost
        // at 55 gives 35; going backwards clamps to 0.
        if (_LastHolder != null && _LastHolder.PlayerType == PlayerType.Human && m_PossessionTime - Mathf.Epsilon > 0)
        {
            IncreaseUnlockProgression(Time.time - m_PossessionTime, UnlockableData.EUnlockingMethod.BALL_POSSESSION);
            IncreaseUnlockProgression(Mathf.Clamp (_YardPosition - m_PickUpBallAt, 0, 100), UnlockableData.EUnlockingMethod.DISTANCE);
            m_PossessionTime = 0f;
            m_PickUpBallAt = 0f;
        }
        else if (_Holder != null && _Holder.PlayerType == PlayerType.Human)
        {
            // Pickup time and yard are stored only for a Human holder. The next change away from
            // that holder closes the possession.
            m_PossessionTime = Time.time;
            m_PickUpBallAt = _YardPosition;
        }
    }

    private void OnTouchDown(Team _Team, Player _Player)
    {
        if (_Player != null && _Player.PlayerType == PlayerType.Human)
        {
            IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.SCORE_TOUCHDOWN);

            // A golden goal touchdown counts for both methods, the normal one and the overtime
            // one.
            if (m_GameManager.IsGoldenGoal())
            {
                IncreaseUnlockProgression(1, UnlockableData.EUnlockingMethod.SCORE_OVERTIME_TOUCHDOWN);
            }
        }
    }

    /// <summary>
    /// Adds to every locked item with the given method, while unlocked items keep their progress.
    /// Example: two interceptions each add 1, giving 2.
    /// </summary>
    private void IncreaseUnlockProgression(float _Value, UnlockableData.EUnlockingMethod _Method)
    {
        for (int i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingMethod == _Method)
            {
                m_Inventory.Items[i].Progress += _Value;
            }
        }
    }
    
    private void SetUnlockProgression(float _Value, UnlockableData.EUnlockingMethod _Method)
    {
        for (int i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingMethod == _Method)
            {
                m_Inventory.Items[i].Progress = _Value;
            }
        }
    }

    /// <summary>
    /// Matches on timeframe rather than method, so it zeroes every locked per-match item, whatever
    /// that item tracks.
    /// </summary>
    private void ResetUnlockProgression(float _Value, UnlockableData.EUnlockingTimeframe _Timeframe)
    {
        for (int i = 0; i < m_Inventory.Items.Count; i++)
        {
            if (!m_Inventory.Items[i].Unlocked && m_Inventory.Items[i].m_UnlockingTimeframe == _Timeframe)
            {
                m_Inventory.Items[i].Progress = _Value;
            }
        }
    }

    private void OnCurrencyChangeEvent(int _Value)
    {
        SetUnlockProgression(_Value, UnlockableData.EUnlockingMethod.CURRENCY);
    }
}
