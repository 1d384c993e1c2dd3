/*
 * The carrier heads for a point 25 units beyond its scoring end, keeping its own x. Team A aims at
 * +z and Team B at -z.
 */
using UnityEngine;
public class StraightToTouchdown : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;
    private float m_TouchDownOffset = 25;

    public StraightToTouchdown(Player _Player)
    {
        m_Player = _Player;
        m_Ball = Ball.Instance;
    }

    public override Vector2 DefineDirection()
    {
        Vector3 _TouchdownPos = TouchDownPosition(m_Player.Team);
        // The target has y 0, and the direction is normalised in 3D before y is dropped.
        Vector3 _Direction = (_TouchdownPos - m_Player.transform.position).normalized;
        return new Vector2(_Direction.x, _Direction.z);
    }

    private Vector3 TouchDownPosition(Team _Team)
    {
        // With m_PitchSizeZ 200, Team A aims at z 225 and every other team at -225.
        float _PitchZValue = (m_Player.Team == Team.A) ? m_Ball.m_PitchSizeZ + m_TouchDownOffset : -m_Ball.m_PitchSizeZ - m_TouchDownOffset;
        return new Vector3(m_Player.transform.position.x, 0, _PitchZValue);
    }
}
