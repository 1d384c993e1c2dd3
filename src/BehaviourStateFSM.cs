/*
 * Holds one behaviour instance per BState for a single AI player, plus the active one. The
 * constructor starts in StandBy. Initialize must then build every other behaviour with the player,
 * its opponent list and tuning data, and give all of them the ally list. Setting State raises
 * OnStateChanged only when the instance differs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine;

public class BehaviourStateFSM
{
    /// <summary>
    /// Every entry except StandBy stays null until Initialize fills it.
    /// </summary>
    public Dictionary<BState, BehaviourState> States = new Dictionary<BState, BehaviourState>
    {
        { BState.StandBy, new StandBy()},
        { BState.BumpNearestToBall, null},
        { BState.PredictRushBallHolder, null},
        { BState.DodgeNearestToSelf, null},
        { BState.StraightToTouchdown, null},
        { BState.StraightToBall, null},
        { BState.DefendTouchDown, null},
        { BState.DefendBallHolder, null},
        { BState.OrbitingBallHolder, null},
    };


    public UnityAction<BehaviourState> OnStateChanged = delegate (BehaviourState _BehaviourState) { };
    private BehaviourState m_CurrentState;

    public BehaviourStateFSM()
    {
        // This StandBy is a separate instance from the one in States, so the first assignment of
        // States[BState.StandBy] still counts as a change.
        m_CurrentState = new StandBy();
    }

    public void Initialize(Player _Player, BehaviourCaracsData _CaracsData)
    {
        PlayerManager _PlayerManager = PlayerManager.Instance;
        List<Player> _AllyPlayers = _PlayerManager.GetPlayersFrom(_Player.Team);
        // Any team other than A faces Team A; a Team A player faces Team B.
        List<Player> _OpponentPlayers = _PlayerManager.GetPlayersFrom((_Player.Team != Team.A) ? Team.A : Team.B);

        States[BState.BumpNearestToBall] = new BumpNearestToBall(_Player, _OpponentPlayers, _CaracsData.m_BumpNearestToBall);
        States[BState.PredictRushBallHolder] = new PredictRushBallHolder(_Player, _CaracsData.m_PredictRushBallHolder);
        States[BState.DodgeNearestToSelf] = new DodgeNearestToSelf(_Player, _CaracsData.m_DodgeNearestToSelf);
        States[BState.StraightToBall] = new StraightToBall(_Player, _CaracsData.m_StraightToBall);
        States[BState.StraightToTouchdown] = new StraightToTouchdown(_Player);
        States[BState.DefendTouchDown] = new DefendTouchDown(_Player, _CaracsData.m_DefendTouchDown);
        States[BState.DefendBallHolder] = new DefendBallHolder(_Player);
        States[BState.OrbitingBallHolder] = new OrbitBallHolder(_Player, _OpponentPlayers);

        // Walks the dictionary by index, including the StandBy entry.
        for (int i = 0; i < States.Count; i++)
        {
            States.ElementAt(i).Value.SetAllyPlayers(_AllyPlayers);
        }
    }

    public BehaviourState State
    {
        get { return m_CurrentState; }
        set
        {
            // The event fires before m_CurrentState is assigned, so handlers that read State still
            // see the old behaviour.
            if (value != m_CurrentState)
            {
                OnStateChanged(value);
            }
            m_CurrentState = value;
        }
    }
}
