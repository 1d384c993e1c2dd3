using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steering helpers shared by the computer players' behaviours. Directions are on the ground, (x, z)
/// in a Vector2; distances are compared squared.
/// </summary>
public static class BehaviourMethods
{
    /// <summary>
    /// Players closer than 20 units push each other apart (squared here).
    /// </summary>
    private const float c_SqrSeparationDistance = 400f;

    private static List<GameObject> s_Buffer = new List<GameObject>();

    public static Vector2 PlayerMoveTowardsTarget(Player _Player, Transform _Target)
    {
        return PlayerMoveTowardsTarget(_Player, _Target.position);
    }

    public static Vector2 PlayerMoveTowardsTarget(Player _Player, Vector3 _Target)
    {
        return (_Target - _Player.transform.position).ToVector2().normalized;
    }

    public static Vector2 PlayerAvoidTarget(Player _Player, Vector3 _Target)
    {
        return -PlayerMoveTowardsTarget(_Player, _Target);
    }

    /// <summary>
    /// Away from the players nearby, the nearer the stronger, at most length 1; zero with none.
    /// </summary>
    public static Vector2 SeparationDirection(Player _Player)
    {
        Vector2 l_Separation = Vector2.zero;
        foreach (Player l_Other in GetPlayersWithinDistanceFromTarget(_Player.transform, c_SqrSeparationDistance, _Player.transform))
        {
            Vector2 l_Away = (_Player.transform.position - l_Other.transform.position).ToVector2();
            l_Separation += l_Away.normalized * (1f - l_Away.sqrMagnitude / c_SqrSeparationDistance);
        }
        return (l_Separation.sqrMagnitude > 1f) ? l_Separation.normalized : l_Separation;
    }

    /// <summary>
    /// The direction of the directions' sum, each weighing by its length.
    /// </summary>
    public static Vector2 AverageDirection(Vector2[] _Directions)
    {
        Vector2 l_Sum = Vector2.zero;
        foreach (Vector2 l_Direction in _Directions)
        {
            l_Sum += l_Direction;
        }
        return l_Sum.normalized;
    }

    public static Player GetNearestFromTarget(List<Player> _Players, Transform _Target)
    {
        return GetNearestFromTarget(_Players, _Target.position);
    }

    /// <summary>
    /// Null for an empty list.
    /// </summary>
    public static Player GetNearestFromTarget(List<Player> _Players, Vector3 _Target)
    {
        Player l_Nearest = null;
        float l_NearestSqrDistance = float.MaxValue;
        foreach (Player l_Player in _Players)
        {
            float l_SqrDistance = l_Player.SqrDistanceFrom(_Target);
            if (l_SqrDistance < l_NearestSqrDistance)
            {
                l_Nearest = l_Player;
                l_NearestSqrDistance = l_SqrDistance;
            }
        }
        return l_Nearest;
    }

    /// <summary>
    /// The players within the square root of _SqrDistance of _Target, nearest first, _Self left out;
    /// asked of the MapManager.
    /// </summary>
    public static List<Player> GetPlayersWithinDistanceFromTarget(Transform _Target, float _SqrDistance, Transform _Self)
    {
        SingletonMB<MapManager>.Instance.FindEntities(_Self.gameObject, _Target.position, _SqrDistance, ref s_Buffer, -1);

        List<Player> l_Players = new List<Player>();
        foreach (GameObject obj in s_Buffer)
        {
            l_Players.Add(obj.GetComponent<Player>());
        }
        return l_Players;
    }

    public static List<Player> GetOpponentsWithinDistanceFromTarget(Player _Player, float _SqrDistance)
    {
        return RemovePlayersFromTeam(_Player.Team, GetPlayersWithinDistanceFromTarget(_Player.transform, _SqrDistance, _Player.transform));
    }

    public static List<Player> RemovePlayersFromTeam(Team _Team, List<Player> _Players)
    {
        return _Players.FindAll(x => x.Team != _Team);
    }

    /// <summary>
    /// The opponents ahead of _Player, on the side its facing points to.
    /// </summary>
    public static List<Player> FilterFrontOpponents(List<Player> _Opponents, Player _Player)
    {
        Vector3 l_Forward = _Player.transform.forward;
        Vector3 l_Position = _Player.transform.position;
        return _Opponents.FindAll(x => Vector3.Dot(l_Forward, (x.transform.position - l_Position).Flat()) > 0f);
    }

    /// <summary>
    /// The point of the pitch's end that the player's team scores at (Team A at +z, Team B at -z),
    /// straight ahead of the player, past the touchdown line.
    /// </summary>
    public static Vector3 GetNearestTouchdownPosition(Player _Player, Ball _Ball)
    {
        float l_Z = (_Player.Team == Team.A) ? _Ball.m_PitchSizeZ : -_Ball.m_PitchSizeZ;
        return new Vector3(_Player.transform.position.x, 0f, l_Z);
    }
}
