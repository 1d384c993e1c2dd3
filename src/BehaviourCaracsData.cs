/*
 * Defines one asset, made from the editor's Data/BehaviourCaracs menu, that holds a settings
 * object for each of five computer-player behaviours. Each nested class is marked Serializable, so
 * Unity stores and shows its public floats inside the asset, and each behaviour's values stay
 * apart in their own class.
 */
using UnityEngine;

/// <summary>
/// Settings of the computer players' behaviours; reaction times in seconds, distances in units.
/// </summary>
[CreateAssetMenu(menuName = "Data/BehaviourCaracs", fileName = "BehaviourCaracsData01")]
public class BehaviourCaracsData : ScriptableObject
{
    public StraightToBallCarac m_StraightToBall;
    public BumpNearestToBallCaracs m_BumpNearestToBall;
    public DefendTouchDownCarac m_DefendTouchDown;
    public DodgeNearestToSelfCaracs m_DodgeNearestToSelf;
    public PredictRushBallHolderCaracs m_PredictRushBallHolder;
}

[System.Serializable]
public class StraightToBallCarac
{
    public float m_ReactionTime;
}

[System.Serializable]
public class BumpNearestToBallCaracs
{
    public float m_ReactionTime;
}

[System.Serializable]
public class DefendTouchDownCarac
{
    public float m_ReactionTime;
    /// <summary>
    /// Offsets come in min/max pairs; no code here keeps the min at or below the max.
    /// </summary>
    public float m_BallOffSetMin;
    public float m_BallOffSetMax;
    public float m_TouchDownOffsetMin;
    public float m_TouchDownOffsetMax;
}

[System.Serializable]
public class DodgeNearestToSelfCaracs
{
    public float m_ReactionTime;
    public float m_DetectionDistance;
}

[System.Serializable]
public class PredictRushBallHolderCaracs
{
    public float m_RushStopDistance;
}
