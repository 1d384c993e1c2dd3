/*
 * Runs an action once after a real-time delay, then destroys its own game object; SkipDelayer runs
 * the stored action at once instead. Awake must run before DelayAction, which uses the child
 * button found there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ActionDelay : MonoBehaviour {
    private Button m_SkipButton;
    public System.Action m_TransitionAction = delegate () { return; };

    private void Awake() {
        m_SkipButton = GetComponentInChildren<Button>();
    }

    public void DelayAction(float _Delay, System.Action _Action, bool _IsSkippable) {
        m_TransitionAction = _Action;
        m_SkipButton.gameObject.SetActive(_IsSkippable);

        StartCoroutine(ActionDelayRoutine(_Delay, m_TransitionAction));
    }

    public void SkipDelayer() {
        StopAllCoroutines();
        m_TransitionAction();
        Destroy(gameObject);
    }

    /// <summary>
    /// Unscaled time keeps the wait going at a zero time scale; the loop ends on the first check
    /// where elapsed time exceeds the delay.
    /// </summary>
    private IEnumerator ActionDelayRoutine(float _Delay, System.Action _Action) {
        bool timeUp = false;
        float delayStart = Time.unscaledTime;

        while (!timeUp) {
            float elapsedTime = Time.unscaledTime - delayStart;
            timeUp = elapsedTime > _Delay;
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        _Action();
        Destroy(gameObject);

        yield return true;
    }
}
