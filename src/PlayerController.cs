/*
 * Swipe input for the human player. A press sets an anchor and a release reports input up. While
 * the button is held, the drag from the anchor is turned into a world direction through the camera
 * rotation once it passes a dead zone of 3% of the screen width.
 */
using UnityEngine;

public class PlayerController : Controller
{
    private float m_SqrDeadZone;

    private const float c_DeadZoneScreenWidthPercent = 0.03f;

    //Vector2 Inputs position;
    private Camera m_Camera;
    private Vector2 m_StartPosition;

    private void Awake()
    {
        m_Camera = Camera.main;
        m_SqrDeadZone = DefineSqrDeadZone();
    }

    private float DefineSqrDeadZone()
    {
        // At a width of 1080, the dead zone is 32.4 px, stored squared as 1049.76.
        float _DeadZone = c_DeadZoneScreenWidthPercent * Screen.width;
        float _DeadZoneExp2 = Mathf.Pow(_DeadZone, 2);
        return _DeadZoneExp2;
    }

    protected override void GetInputDirection()
    {
        //Get the initial position on mouse down
        if (Input.GetMouseButtonDown(0))
        {
            m_StartPosition = Input.mousePosition;
            OnInputDown(Input.mousePosition);
        }

        //Launching ball
        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button also moves the anchor to the release point.
            m_StartPosition = Input.mousePosition;
            OnInputUp(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            Vector2 _CurrentPosition = Input.mousePosition;
            Vector2 _SwipeDirection = _CurrentPosition - m_StartPosition;

            // Drags inside the dead zone emit no direction that frame.
            if (_SwipeDirection.sqrMagnitude > m_SqrDeadZone)
            {
                _SwipeDirection = _SwipeDirection.normalized;
                // Screen x maps to world x and screen y to world z, then the full camera rotation
                // is applied.
                Vector3 _WorldDirection = m_Camera.transform.rotation * new Vector3(_SwipeDirection.x, 0, _SwipeDirection.y);
                OnDirectionReceived(_WorldDirection.ToVector2());
            }
        }
    }
}
