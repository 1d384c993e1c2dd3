using UnityEngine;

public enum TackleResult
{
    Success,
    SuccessInterception,
    Draw,
    Failure,
}

/// <summary>
/// One contact between two bodies, seen from ThisPlayer; built by Physic.CreateCollisionData.
/// </summary>
public struct CollisionData
{
    public PlayerDataBuffer ThisPlayer;
    public PlayerDataBuffer CollidedPlayer;
    public Vector3 CollisionPoint;
    public Vector3 VelocityPostCollision;
    public bool IsAllyCollision;
    public bool IsHumanCollision;
}

/// <summary>
/// A player's state at the moment of a contact.
/// </summary>
public struct PlayerDataBuffer
{
    public Vector3 Position;
    public MoveState State;
    public Velocity Velocity;
    public bool IsPlayerAttacking;
    public bool IsBallHolder;
}
