/*
 * Base for input sources: Update calls the subclass's GetInputDirection every frame, and input is
 * reported through the three callbacks, which start as empty lambdas.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Controller : MonoBehaviour
{
    public UnityAction<Vector2> OnDirectionReceived = _Direction => { };
    public UnityAction<Vector2> OnInputDown = _ScreenPos => { };
    public UnityAction<Vector2> OnInputUp = _ScreenPos => { };

    public void Update()
    {
        GetInputDirection();
    }

    protected abstract void GetInputDirection();
}
