using UnityEngine;

public enum PositionType
{
    SCREEN,
    SCREEN_PERCENT,
    WORLD,
}

/// <summary>
/// Receives the taps of a sibling TapController.
/// </summary>
public interface ITapController
{
    void OnTap(Vector3 _Position);
}

/// <summary>
/// Receives the drag direction of a sibling TouchDirectionController.
/// </summary>
public interface ITouchDirectionController
{
    void OnMove(Vector2 _Direction);
}

/// <summary>
/// Base of the touch input components: the main camera and the space that positions are given in.
/// </summary>
public abstract class InputController : MonoBehaviour
{
    [SerializeField] protected PositionType m_PosType = PositionType.SCREEN;
    protected Camera m_Camera;

    protected virtual void Awake()
    {
        m_Camera = Camera.main;
    }

    /// <summary>
    /// Depth of the pitch's centre (the world origin) along the camera's view, where world taps land.
    /// </summary>
    protected float GetDepth()
    {
        return Vector3.Dot(-m_Camera.transform.position, m_Camera.transform.forward);
    }
}
