using UnityEngine;

/// <summary>
/// Everything a player's body and moves need: given to MoveSystem.Initialize.
/// </summary>
[CreateAssetMenu(menuName = "Data/Character", fileName = "CharacterData01")]
public class CharacterData : ScriptableObject
{
    public MovementCaracData m_MovementCaracs;
    public BumpCaracData m_BumpCaracs;
    public StateDurationData m_StateDurationCaracs;
    public StateTransitionData m_StateTransitionCaracs;
    public BoosterData m_DodgeBoosterData;
    public BoosterData m_BumpBoosterData;
}

/// <summary>
/// Speeds in units a second, accelerations as lerp rates a second, angular speeds as turn rates.
/// </summary>
[System.Serializable]
public class MovementCaracData
{
    public float m_MaxSpeed;
    public float m_Acceleration;
    public float m_Deceleration;
    public float m_AngularSpeedMin;
    public float m_AngularSpeedMax;
    public float m_MaxSpeedWithBall;
    public float m_AccelerationWithBall;
    public float m_AngularSpeedWithBall;
}

/// <summary>
/// Speeds at which a bumped player is pushed away.
/// </summary>
[System.Serializable]
public class BumpCaracData
{
    public float m_LightBumpStrength;
    public float m_StrongBumpStrength;
}

/// <summary>
/// Seconds before a bumped or knocked down player runs again.
/// </summary>
[System.Serializable]
public class StateDurationData
{
    public float m_BumpDuration;
    public float m_RagDollDuration;
}

/// <summary>
/// Speeds above which a player counts as running, then sprinting.
/// </summary>
[System.Serializable]
public class StateTransitionData
{
    public float m_IdleSpeed;
    public float m_SprintSpeed;
}

[System.Serializable]
public class BoosterData
{
    public float m_Speed;
    public bool m_IsBoostActive;
}
