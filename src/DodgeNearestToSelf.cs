/*
 * Evasion behaviour: when opponents are within the detection distance, it steers away from the
 * closest one. With none in range, it heads for the nearest touchdown position. Only the evasion
 * path goes through the UpdateDelayer; the other path is computed fresh on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DodgeNearestToSelf : BehaviourState
{
    private Ball m_Ball;
    private Player m_Player;
   
    private float m_SqDetectionDistance;
    private UpdateDelayer m_Delayer;

    public DodgeNearestToSelf(Player _Player, DodgeNearestToSelfCaracs _Caracs)
    {
        m_Delayer = new UpdateDelayer(_Caracs.m_ReactionTime);
        // Stores the distance squared, and that squared value is what gets passed as the range
        // argument below.
        m_SqDetectionDistance = Mathf.Pow(_Caracs.m_DetectionDistance, 2); //to make it square directly

        m_Ball = Ball.Instance;
        m_Player = _Player;
    }

    public override Vector2 DefineDirection()
    {
        List<Player> inRangePlayers = BehaviourMethods.GetPlayersWithinDistanceFromTarget(m_Player.transform, m_SqDetectionDistance, m_Player.transform);
        // Teammates are removed, so only opponents count as threats.
        inRangePlayers = BehaviourMethods.RemovePlayersFromTeam(m_Player.Team, inRangePlayers);

        if(inRangePlayers.Count > 0)
        {
            m_Delayer.Update(() =>
            {
                Player _ClosestPlayer = BehaviourMethods.GetNearestFromTarget(inRangePlayers, m_Player.transform);
                Vector3 _PlayerToAvoidPos = _ClosestPlayer.transform.position.Flat();

                m_Delayer.m_LastDirection = BehaviourMethods.PlayerAvoidTarget(m_Player, _PlayerToAvoidPos);
            });

            return m_Delayer.m_LastDirection;
        }
        else
        {
            // With nobody in range there is no delay: the player takes a direct path toward the
            // nearest touchdown.
            Vector3 _TouchPos = BehaviourMethods.GetNearestTouchdownPosition(m_Player, m_Ball);
            Vector2 _Direction = BehaviourMethods.PlayerMoveTowardsTarget(m_Player, _TouchPos);
            return _Direction;
        }
    }
}
