/*
 * Idle behaviour that always returns a zero direction.
 */
using UnityEngine;

public class StandBy : BehaviourState
{
    public override Vector2 DefineDirection()
    {
        return Vector2.zero;
    }
}
