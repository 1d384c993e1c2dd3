/*
 * Shakes this transform through a short local-space sequence sized by a three-level strength, and
 * triggers a heavy haptic when the user's vibration setting is on. DOTween runs in manual mode
 * here, advanced from Update with unscaled delta time, so the shake plays even at a zero time
 * scale.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShake : SingletonMB<CameraShake> {

    public enum ShakePower {
        Light,
        Medium,
        Heavy,
    }

    private UserInfo m_UserInfo;

    private void Awake() {
        m_UserInfo = SingletonMB<UserInfo>.Instance;
    }

    /// <summary>
    /// Advances every manual-update tween, not only this shake, once per frame.
    /// </summary>
    private void Update() {
        DOTween.ManualUpdate(Time.unscaledDeltaTime, Time.unscaledDeltaTime);
    }

    public void Shake(ShakePower _ShakePower) {
        float power;
        // Light, Medium and Heavy give offsets of 1, 2 and 3; any other value falls back to 1.
        switch (_ShakePower) {
            case ShakePower.Light:
                power = 1f;
                break;
            case ShakePower.Medium:
                power = 2f;
                break;
            case ShakePower.Heavy:
                power = 3f;
                break;
            default:
                power = 1f;
                break;
        }

        // Five 0.05 s moves, 0.25 s in total, ending at the local origin; power is the offset in
        // local units. The sequence's own update settings rule its nested moves.
        Sequence _Sequence = DOTween.Sequence().SetUpdate(UpdateType.Manual, true);
        _Sequence.Append(transform.DOLocalMove(new Vector3(power, 0, 0), 0.05f).SetUpdate(UpdateType.Manual, true));
        _Sequence.Append(transform.DOLocalMove(new Vector3(power, 0, power), 0.05f).SetUpdate(UpdateType.Manual, true));
        _Sequence.Append(transform.DOLocalMove(new Vector3(0, power, 0), 0.05f).SetUpdate(UpdateType.Manual, true));
        _Sequence.Append(transform.DOLocalMove(new Vector3(0, power, power), 0.05f).SetUpdate(UpdateType.Manual, true));
        _Sequence.Append(transform.DOLocalMove(new Vector3(0, 0, 0), 0.05f).SetUpdate(UpdateType.Manual, true));

        // The haptic is always Heavy, whatever the shake power.
        if (m_UserInfo.IsVibration) {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
        }
    }
}
