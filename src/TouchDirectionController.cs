/*
 * Sends the direction from the stored start point to the current pointer position to the
 * ITouchDirectionController every frame, whether or not a button is held.
 */
using UnityEngine;

public class TouchDirectionController : InputController {
    private ITouchDirectionController m_Controller;
    private Vector2 m_StartPosition;

    protected override void Awake() {
        base.Awake();
        m_Controller = GetComponent<ITouchDirectionController>();
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            m_StartPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0)) {
            m_StartPosition = Input.mousePosition;
        }

        // On the press and release frames the start equals the current position, and normalizing
        // that zero difference gives Vector2.zero.
        Vector2 direction = ((Vector2) Input.mousePosition - m_StartPosition).normalized;
        m_Controller.OnMove(direction);
    }
}
