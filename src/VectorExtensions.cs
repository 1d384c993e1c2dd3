using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// The vector on the ground plane: y set to 0.
    /// </summary>
    public static Vector3 Flat(this Vector3 _Vector)
    {
        return new Vector3(_Vector.x, 0f, _Vector.z);
    }

    /// <summary>
    /// The ground coordinates (x, z) as a Vector2.
    /// </summary>
    public static Vector2 ToVector2(this Vector3 _Vector)
    {
        return new Vector2(_Vector.x, _Vector.z);
    }
}
