/*
 * Escort behaviour that watches a point 30 units behind the player. If an opponent is within about
 * 17.3 units of that point, the player chases the opponent. Otherwise it circles the ball: inside
 * a random radius it moves away from the ball, blended with the carrier's facing; outside that
 * radius it heads toward the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbitBallHolder : BehaviourState
{
    private List<Player> m_OpponentPlayers;
    private Player m_Player;
    private Ball m_Ball;
    private UpdateDelayer m_Delayer;

    private float m_ProtectionRadius = 20f;
    /// <summary>
    /// Squared distance: 300 is about 17.3 units.
    /// </summary>
    private float m_OpponentSqrDistanceDetection = 300f;

    public OrbitBallHolder(Player _Player, List<Player> _OpponentPlayers)
    {
        float _ProtectionRadiusMinRange = 20f;
        float _ProtectionRadiusMaxRange = 25f;
        m_Delayer = new UpdateDelayer(0.2f);

        // Drawn once per instance between 20 and 25.
        m_ProtectionRadius = Random.Range(_ProtectionRadiusMinRange, _ProtectionRadiusMaxRange);

        m_Player = _Player;
        m_Ball = Ball.Instance;
        m_OpponentPlayers = _OpponentPlayers;
    }

    public override Vector2 DefineDirection()
    {
        // The forward vector is negated, so the watched point lies behind the player.
        Vector3 _PositionToProtect = m_Player.transform.position + m_Player.transform.forward * -30;
        Player _NearestPlayer = BehaviourMethods.GetNearestFromTarget(m_OpponentPlayers, _PositionToProtect);

        if (_NearestPlayer.SqrDistanceFrom(_PositionToProtect) < m_OpponentSqrDistanceDetection)
        {
            return BehaviourMethods.PlayerMoveTowardsTarget(m_Player, _NearestPlayer.transform);
        }else
        {
            //Protect Ball holder behaviour
            Vector2 _Direction = Vector2.zero;

            Vector3 _BallPosition = m_Ball.transform.position;
            Vector3 _MoveTowards = (_BallPosition - _PositionToProtect).normalized;
            float _DistanceFromProtectingZone = Vector3.Distance(_PositionToProtect, _BallPosition);

            // With no holder, the else branch runs and the player heads toward the ball.
            if (_DistanceFromProtectingZone < m_ProtectionRadius && m_Ball.Holder != null)
            {
                Vector3 _HolderDirection = m_Ball.Holder.transform.forward;
                // Away-from-ball plus carrier facing, normalised: away (0,0,-1) plus facing
                // (1,0,0) gives about (0.71,0,-0.71).
                Vector3 _MoveAwayDirection = (-_MoveTowards + _HolderDirection).normalized;

                _Direction.x = _MoveAwayDirection.x;
                _Direction.y = _MoveAwayDirection.z;
            }

            //Move towards ball
            else
            {
                _Direction.x = _MoveTowards.x;
                _Direction.y = _MoveTowards.z;
            }
            return _Direction;
        }
    }
}
