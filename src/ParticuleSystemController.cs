/*
 * Collects the ParticleSystems on this object and its active children, plays them together on
 * request, and stops and clears them on every game-phase change from FSMManager. Awake replaces
 * any array assigned in the inspector with the systems it finds.
 */
using UnityEngine;

public class ParticuleSystemController : MonoBehaviour
{
    #region Private Serialized Variables

    [SerializeField]
    private ParticleSystem[] particules = default;

    #endregion

    #region Unity Methods

    private void Awake()
    {
        particules = GetComponentsInChildren<ParticleSystem>();

        SingletonMB<FSMManager>.Instance.onGamePhaseChanged += OnGamePhaseChanged;
    }

    /// <summary>
    /// Unsubscribes only while the FSMManager instance still exists, since it may already be gone
    /// during teardown.
    /// </summary>
    private void OnDestroy()
    {
        if(SingletonMB<FSMManager>.Instance != null)
        {
            SingletonMB<FSMManager>.Instance.onGamePhaseChanged -= OnGamePhaseChanged;
        }
    }

    #endregion

    #region Event Listener Methods

    private void OnGamePhaseChanged(GamePhase _GamePhase)
    {
        Stop();
    }

    #endregion

    #region Public Methods

    [ContextMenu("Play")]
    public void Play()
    {
        for (int i = 0; i < particules.Length; i++)
        {
            particules[i].Play();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < particules.Length; i++)
        {
            // Passing true also stops child systems. StopEmittingAndClear removes live particles
            // immediately instead of letting them fade out.
            particules[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    #endregion
}
