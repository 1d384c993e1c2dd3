/*
 * Support behaviour for teammates of the carrier. Within a random radius of the ball, the player
 * runs along the carrier's facing. Farther away, the player heads for a point 25 units ahead of
 * the ball along that facing. The result is averaged with separation. It reads Ball.Holder
 * directly.
 */
using UnityEngine;

public class DefendBallHolder : BehaviourState
{
    //Holder protection parameters
    private Player m_Player;
    private Ball m_Ball;
    /// <summary>
    /// Both initial values are overwritten in the constructor.
    /// </summary>
    private float m_ProtectionRadius = 50f;
    private float m_ProtectionForward = 50f;
   

    public DefendBallHolder(Player _Player)
    {
        float _ProtectionRadiusMinRange = 10f; 
        float _ProtectionRadiusMaxRange = 30f; 
        m_ProtectionForward = 25f;

        // Drawn once per instance between 10 and 30, so each supporter keeps its own radius.
        m_ProtectionRadius = Random.Range(_ProtectionRadiusMinRange, _ProtectionRadiusMaxRange);
        m_Player = _Player;
        m_Ball = Ball.Instance;
    }

    public override Vector2 DefineDirection()
    {
        Vector2 _Direction = Vector2.zero;
        Vector3 _BallPosition = m_Ball.transform.position;
        Vector3 _PlayerPosition = m_Player.transform.position;
        Vector3 _HolderForward = m_Ball.Holder.transform.forward;

        if (Vector3.Distance(_PlayerPosition, _BallPosition) < m_ProtectionRadius)
        {
            // Vector3 z maps to Vector2 y throughout these behaviours.
            _Direction.x = _HolderForward.x;
            _Direction.y = _HolderForward.z;
        }
        else
        {
            Vector3 _PositionToProtect = _BallPosition + _HolderForward * m_ProtectionForward;
            Vector3 _MoveTo = (_PositionToProtect - _PlayerPosition).normalized;
            _Direction.x = _MoveTo.x;
            _Direction.y = _MoveTo.z;
        }

        Vector2 _Repulsion = BehaviourMethods.SeparationDirection(m_Player);
        return BehaviourMethods.AverageDirection(new Vector2[] { _Repulsion, _Direction });
    }
}
