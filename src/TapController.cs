/*
 * Turns each left mouse press into one tap event on the ITapController of the same object,
 * converting the position according to the inherited position type.
 */
using UnityEngine;

public sealed class TapController : InputController {

    private ITapController m_TapController;
    private Vector3 m_PosBuffer;

    protected override void Awake() {
        base.Awake();
        m_TapController = GetComponent<ITapController>();
        m_PosBuffer = Vector3.zero;
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            switch (m_PosType) {
                case PositionType.SCREEN:
                    m_PosBuffer.Set(Input.mousePosition.x, Input.mousePosition.y, 0);
                    m_TapController.OnTap(m_PosBuffer);
                    break;
                case PositionType.SCREEN_PERCENT:
                    // Screen fractions: a press at x 540 on a screen 1080 pixels wide gives 0.5.
                    m_PosBuffer.Set(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
                    m_TapController.OnTap(m_PosBuffer);
                    break;
                case PositionType.WORLD:
                    // GetDepth supplies the z value, the distance from the camera that
                    // ScreenToWorldPoint uses to place the point in the world.
                    m_PosBuffer.Set(Input.mousePosition.x, Input.mousePosition.y, GetDepth());
                    m_TapController.OnTap(m_Camera.ScreenToWorldPoint(m_PosBuffer));
                    break;
            }
        }
    }
}
