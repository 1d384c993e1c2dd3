/*
 * Steers an AI player toward the opponent nearest the ball, averaged with separation from nearby
 * players. The direction is recomputed only when the UpdateDelayer lets its callback run;
 * otherwise the cached m_LastDirection is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class BumpNearestToBall : BehaviourState
{
    private Ball m_Ball;
    private Player m_Player;
    private List<Player> m_OpponentPlayers;
    private UpdateDelayer m_Delayer;

    public BumpNearestToBall(Player _Player, List<Player> _OpponentPlayers, BumpNearestToBallCaracs _Caracs)
    {
        m_Delayer = new UpdateDelayer(_Caracs.m_ReactionTime);

        m_Ball = Ball.Instance;
        m_Player = _Player;
        m_OpponentPlayers = _OpponentPlayers;
    }

    public override Vector2 DefineDirection()
    {
        m_Delayer.Update(() =>
        {
            // The opponent nearest the ball is the target; moving toward it is averaged with the
            // separation push.
            Player _NearestPlayer = BehaviourMethods.GetNearestFromTarget(m_OpponentPlayers, m_Ball.transform);
            Vector2 _Separation = BehaviourMethods.SeparationDirection(m_Player);
            Vector2 _MoveTo = BehaviourMethods.PlayerMoveTowardsTarget(m_Player, _NearestPlayer.transform);

            //Get Average
            m_Delayer.m_LastDirection = BehaviourMethods.AverageDirection(new Vector2[] { _MoveTo, _Separation });
        });
        return m_Delayer.m_LastDirection;
    }
}
