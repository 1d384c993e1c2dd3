using UnityEngine;

/// <summary>
/// The computer players' behaviours, keys of BehaviourStateFSM.States.
/// </summary>
public enum BState
{
    StandBy,
    BumpNearestToBall,
    PredictRushBallHolder,
    DodgeNearestToSelf,
    StraightToTouchdown,
    StraightToBall,
    DefendTouchDown,
    DefendBallHolder,
    OrbitingBallHolder,
}

/// <summary>
/// Which behaviour a computer player takes for each state of the ball.
/// </summary>
[CreateAssetMenu(menuName = "Data/Behaviour", fileName = "BehaviourData01")]
public class BehaviourData : ScriptableObject
{
    public BState m_NeutralBehaviour;
    public BState m_BallHolderBehaviour;
    public BState m_SupportHolderBehaviour;
    public BState m_DefenceBehaviour;
}
