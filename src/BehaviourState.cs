/*
 * Abstract base for AI behaviours: each subclass returns a 2D steering direction (x and world z),
 * and the shared method picks which behaviour applies from who owns the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BehaviourState
{
    protected List<Player> m_AllyPlayers;

    public abstract Vector2 DefineDirection();


    public void SetAllyPlayers( List<Player> _AllyPlayers)
    {
        m_AllyPlayers = _AllyPlayers;
    }

    public BState DefineBehaviourState(Team _PlayerTeam, Team _BallTeam, bool _IsHolder, BehaviourData _Data)
    {
        if (_BallTeam == Team.None)
        {
            return _Data.m_NeutralBehaviour;
        }

        // Own team has the ball: the carrier gets the carrier behaviour and teammates get support;
        // any other owner means defence.
        if (_BallTeam == _PlayerTeam)
        {
            return (_IsHolder) ? _Data.m_BallHolderBehaviour : _Data.m_SupportHolderBehaviour;
        }
        return _Data.m_DefenceBehaviour;
    }
}
