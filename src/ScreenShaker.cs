/*
 * Moves or rotates this transform for a short time, alternating a frame with the offset and a
 * frame at rest, with one coroutine slot shared by shakes and waves. Each step reads the current
 * pose as its base, applies the offset until end of frame, then restores it, so motion from other
 * code between steps is kept.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shake offsets position, Wave rotates; starting either stops the one already running and puts
/// back its offset.
/// </summary>
public class ScreenShaker : SingletonMB<ScreenShaker>
{

    private const float c_DefaultShakeIntensity = 0.15f;
    private const float c_DefaultWaveIntensity = 2f;

    private const float c_DefaultDuration = 0.2f;

    private Transform m_Transform;
    private Coroutine m_ShakeCoroutine = null;
    // Puts back the base position or rotation while an offset is applied, for a stop in between.
    private Action m_Restore = null;

    private void Awake() {
        m_Transform = transform;
    }

    /// <summary>
    /// Defaults: 0.15 units over 0.2 s.
    /// </summary>
    public void Shake(bool _FadeOut = false) {
        Shake(c_DefaultShakeIntensity, c_DefaultDuration, _FadeOut);
    }

    public void Shake(float _Intensity, float _Duration, bool _FadeOut = false)
    {
        if (m_ShakeCoroutine != null)
        {
            StopCoroutine(m_ShakeCoroutine);
            m_Restore?.Invoke();
        }

        m_ShakeCoroutine = StartCoroutine(ShakeCoroutine(_Intensity, _Duration, _FadeOut));
    }

    private IEnumerator ShakeCoroutine(float _Intensity, float _Duration, bool _FadeOut = false)
    {
        float time = 0;
        float intensity = _Intensity;

        while (time < _Duration)
        {
            Vector3 basePos = transform.position;
            // A random point in the unit circle, so the offset lies in the world X-Y plane and at
            // most intensity away.
            m_Transform.position = basePos +  ((Vector3) UnityEngine.Random.insideUnitCircle * intensity);
            m_Restore = () => m_Transform.position = basePos;
            yield return new WaitForEndOfFrame();
            m_Transform.position = basePos;
            m_Restore = null;
            yield return null;

            if (_FadeOut)
            {
                // The factor grows with elapsed time and applies to the already reduced intensity,
                // so the fade speeds up; at time 0 the first step leaves it unchanged.
                intensity = Mathf.Lerp(intensity, 0, time / _Duration);
            }

            time += Time.deltaTime;
        }
    }

    public void Wave(bool _FadeOut = true) {
        // Passes c_DefaultShakeIntensity, 0.15, as the duration: 2 degrees about the local right
        // axis.
        Wave(Vector3.right, c_DefaultWaveIntensity, c_DefaultShakeIntensity, _FadeOut);
    }

    public void Wave(Vector3 _Axis, float _Intensity, float _Duration, bool _FadeOut = true) {

        if (m_ShakeCoroutine != null) {
            StopCoroutine(m_ShakeCoroutine);
            m_Restore?.Invoke();
        }

        m_ShakeCoroutine = StartCoroutine(WaveCoroutine(_Axis, _Intensity, _Duration, _FadeOut));
    }

    private IEnumerator WaveCoroutine(Vector3 _Axis, float _Intensity, float _Duration, bool _FadeOut = true) {
        float time = 0;
        float intensity = _Intensity;

        int sign = 1;
        
        while (time < _Duration) {
            
            Quaternion baseRot = m_Transform.rotation;
            
            m_Transform.rotation = baseRot;
            m_Transform.Rotate(_Axis, intensity * sign, Space.Self);
            m_Restore = () => m_Transform.rotation = baseRot;
            
            yield return new WaitForEndOfFrame();
            
            m_Transform.rotation = baseRot;
            m_Restore = null;
            yield return null;
            
            // Splits the duration into quarters; seg counts quarters elapsed, 0 to 3, so 0.1 s
            // into a 0.2 s wave gives seg 2.
            int seg = (int)Mathf.Floor(time / (_Duration / 4));
            
            if (_FadeOut) {
                intensity = Mathf.Lerp(Mathf.Lerp(intensity, 0, 0.25f * seg), 0f, ((time) - (_Duration / 4 * seg)) / (_Duration / 4));
            }
            
            time += Time.deltaTime;
            
            // Rotation is positive in quarters 0 and 2 and negative in 1 and 3.
            sign = seg % 2 != 0 ? -1 : 1;
        }
    }
}
