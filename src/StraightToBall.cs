/*
 * Runs at the ball, averaged with separation. It is recomputed only when the UpdateDelayer runs
 * its callback, and the cached result is returned in between.
 */
using UnityEngine;

public class StraightToBall : BehaviourState
{
    private Player m_Player;
    private Ball m_Ball;
    private UpdateDelayer m_Delayer;

    public StraightToBall(Player _Player, StraightToBallCarac _Caracs)
    {
        m_Delayer = new UpdateDelayer(_Caracs.m_ReactionTime);

        m_Player = _Player;
        m_Ball = Ball.Instance;

    }

    public override Vector2 DefineDirection()
    {
        m_Delayer.Update(() =>
        {
            // The cached field holds the move-toward direction before it is averaged with the
            // repulsion.
            m_Delayer.m_LastDirection = BehaviourMethods.PlayerMoveTowardsTarget(m_Player, m_Ball.transform);
            Vector2 _Repulsion = BehaviourMethods.SeparationDirection(m_Player);
            m_Delayer.m_LastDirection = BehaviourMethods.AverageDirection(new Vector2[] { m_Delayer.m_LastDirection, _Repulsion });
        });
        return m_Delayer.m_LastDirection;
    }
}
