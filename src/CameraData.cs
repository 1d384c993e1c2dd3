using UnityEngine;

/// <summary>
/// One camera view of the match: local position, pitch and yaw in degrees.
/// </summary>
[CreateAssetMenu(menuName = "Data/Camera", fileName = "CameraData01")]
public class CameraData : ScriptableObject
{
    public Vector3 m_Position;
    public float m_VerticalRotation;
    public float m_HorizontalRotation;
}
