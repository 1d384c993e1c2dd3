/*
 * Defensive behaviour whose x always follows the ball. Its z depends on where the player stands
 * relative to its own end and to the ball. Both offsets are drawn once per instance from the
 * ranges in the carac data, and the direction is updated only when the UpdateDelayer runs its
 * callback.
 */
using UnityEngine;

public class DefendTouchDown : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;
    private UpdateDelayer m_Delayer;

    //PlayerDefendTouchDownParameter
    private float m_BallOffset = 50;
    /// <summary>
    /// Team A defends the -z end and Team B the +z end, as IsCloseToTouchdown shows.
    /// </summary>
    private float m_TouchDownOffset = 150;

    public DefendTouchDown(Player _Player, DefendTouchDownCarac _Caracs)
    {
        m_Delayer = new UpdateDelayer(_Caracs.m_ReactionTime);

        float _BallOffSetMinRange = _Caracs.m_BallOffSetMin;
        float _BallOffSetMaxRange = _Caracs.m_BallOffSetMax;

        float _TouchDownOffsetMinRange = _Caracs.m_TouchDownOffsetMin;
        float _TouchDownOffsetMaxRange = _Caracs.m_TouchDownOffsetMax;

        m_BallOffset = Random.Range(_BallOffSetMinRange, _BallOffSetMaxRange);
        m_TouchDownOffset = Random.Range(_TouchDownOffsetMinRange, _TouchDownOffsetMaxRange);

        m_Player = _Player;
        m_Ball = Ball.Instance;
    }

    public override Vector2 DefineDirection()
    {
        m_Delayer.Update(() =>
        {
            Vector2 _PlayerPosition = new Vector2(m_Player.transform.position.x, m_Player.transform.position.z);
            Vector2 _BallPosition = new Vector2(m_Ball.transform.position.x, m_Ball.transform.position.z);
            Vector2 _BallDirection = (_BallPosition - _PlayerPosition).normalized;


            // Near its own end, the player follows the ball's z direction.
            if (IsCloseToTouchdown(m_Player.Team))
            {
                m_Delayer.m_LastDirection.y = _BallDirection.y;
            }

            else if (!IsBetweenBallAndTouchdown(m_Player.Team))
            {
                // When the player is not yet between the ball and its end, it retreats at full
                // speed (A to -1, B to +1). Otherwise the z component keeps its cached value.
                m_Delayer.m_LastDirection.y = (m_Player.Team == Team.A) ? -1 : 1;
            }

            m_Delayer.m_LastDirection.x = _BallDirection.x;
        });
        return m_Delayer.m_LastDirection;
    }

    private bool IsCloseToTouchdown(Team _Team)
    {
        if (_Team == Team.A)
        {
            // With m_PitchSizeZ 200 and offset 150, Team A counts as close when z < -50.
            return m_Player.transform.position.z < (-m_Ball.m_PitchSizeZ + m_TouchDownOffset);
        }
        return m_Player.transform.position.z > (m_Ball.m_PitchSizeZ - m_TouchDownOffset);
    }

    private bool IsBetweenBallAndTouchdown(Team _Team)
    {
        if (_Team == Team.A)
        {
            // With the ball at z 0 and offset 50, a Team A player counts as between when z < -50.
            return m_Player.transform.position.z < (m_Ball.transform.position.z - m_BallOffset);
        }
        return m_Player.transform.position.z > (m_Ball.transform.position.z + m_BallOffset);
    }
}
