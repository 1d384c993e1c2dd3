/*
 * Defensive intercept behaviour that by default runs straight at the ball on the flattened plane.
 * When the ball distance falls between 100 and 200, it fixes a target past the predicted intercept
 * with the carrier and runs to it until within 2 units. It then goes back to chasing the ball, and
 * a new rush can start as soon as the distance is in the band again.
 */
using UnityEngine;

public class PredictRushBallHolder : BehaviourState
{
    private Ball m_Ball;
    private Player m_Player;
    private Vector3 m_Target;
    private bool m_IsRushing;

    //RushTarget parameter
    private float m_RushDistanceMin = 100;
    private float m_RushDistanceMax = 200;
    private float m_TargetDistanceTolerance = 2;
    /// <summary>
    /// Only the stop distance comes from the carac data; the band and tolerance stay fixed.
    /// </summary>
    private float m_DistanceArret = 80;

    public PredictRushBallHolder(Player _Player, PredictRushBallHolderCaracs _Caracs)
    {

        m_Ball = Ball.Instance;
        m_Player = _Player;
        m_DistanceArret = _Caracs.m_RushStopDistance;
    }

    public override Vector2 DefineDirection()
    {
        float _DistanceFromBall = Vector3.Distance(m_Ball.transform.position.Flat(), m_Player.transform.position.Flat());
        // !m_IsRushing keeps the target fixed for the whole rush.
        bool _CanRush = (_DistanceFromBall < m_RushDistanceMax && _DistanceFromBall > m_RushDistanceMin && !m_IsRushing);

        if (_CanRush)
        {
            m_IsRushing = true;
            // DefineTarget reads Ball.Holder's velocity.
            m_Target = DefineTarget();
        }

        if (m_IsRushing)
        {
            if (!IsNextToTarget())
            {
                Vector3 _Direction = (m_Target - m_Player.transform.position.Flat()).normalized;
                return new Vector2(_Direction.x, _Direction.z);
            }
            else
            {
                m_IsRushing = false;
                return BallDirection();
            }
        }
        return BallDirection();
    }

    private Vector2 BallDirection()
    {
        Vector3 _BallDir = (m_Ball.transform.position.Flat() - m_Player.transform.position.Flat()).normalized;
        return new Vector2(_BallDir.x, _BallDir.z);
    }

    private Vector3 DefineTarget()
    {
        Vector3 Velocity = m_Player.m_MoveSystem.m_PhysicBody.Velocity;
        Vector3 HolderVelocity = m_Ball.Holder.m_MoveSystem.m_PhysicBody.Velocity;

        // The player's own current speed serves as the chase speed for the intercept.
        Vector3 _InterceptPoint = Trajectory.FirstOrderIntercept(
              m_Player.transform.position.Flat(),
              Velocity.Flat(),
              Velocity.magnitude,
              m_Ball.transform.position.Flat(),
              HolderVelocity.Flat()
             );

        Vector3 _Direction = (_InterceptPoint.Flat() - m_Player.transform.position.Flat()).normalized;
        // Overshoots the intercept along the approach: player at origin, intercept (0,0,50), stop
        // distance 80 gives a target of (0,0,130).
        Vector3 _RushingOffset = _InterceptPoint.Flat() + _Direction * m_DistanceArret;
        return _RushingOffset;
    }

    private bool IsNextToTarget()
    {
        float _Distance = Vector3.Distance(m_Target.Flat(), m_Player.transform.position.Flat());
        return _Distance < m_TargetDistanceTolerance;
    }
}
