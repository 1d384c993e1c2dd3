/*
 * Plays all child particle systems, inactive ones included, in the MAIN_MENU, SHOP and CARREER
 * phases, and stops and clears them in every other phase. It subscribes to phase changes in Awake
 * and unsubscribes in OnDestroy, each only when the FSMManager singleton exists.
 */
using UnityEngine;

public class MenuParticles : MonoBehaviour {

    private ParticleSystem[] m_Particles;

    private void Awake() {
        m_Particles = GetComponentsInChildren<ParticleSystem>(true);
        if (SingletonMB<FSMManager>.Instance != null) {
            SingletonMB<FSMManager>.Instance.onGamePhaseChanged += OnGamePhaseChanged;
        }
    }

    private void OnGamePhaseChanged(GamePhase _GamePhase) {
        switch (_GamePhase) {
            case GamePhase.MAIN_MENU:
            case GamePhase.SHOP:
            case GamePhase.CARREER:
                SetParticles(true);
                break;
            default:
                SetParticles(false);
                break;
        }
    }

    private void OnDestroy() {
        if (SingletonMB<FSMManager>.Instance != null) {
            SingletonMB<FSMManager>.Instance.onGamePhaseChanged -= OnGamePhaseChanged;
        }
    }

    private void SetParticles(bool _Active) {
        for (int i = 0; i < m_Particles.Length; i++) {
            if (_Active) {
                m_Particles[i].Play();
            } else {
                // Clearing also removes particles already alive, so none linger after the menu
                // phases.
                m_Particles[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
        }
    }
}
