/*
 * Controls the global time scale. Every game phase change stops any running slow-motion and sets
 * Time.timeScale for that phase. A human player's shock wave briefly drops time to near standstill
 * and ramps it back. While slowed, fixedDeltaTime is kept at 0.02 times the scale so physics still
 * steps at the same rate per real second.
 */
using System.Collections;
using UnityEngine;

public class FXManager : SingletonMB<FXManager>
{
    [Header("FX Prefabs")]
    [SerializeField] private GameObject m_FxShockWavePrefab = null;

    private Ball        m_Ball          = null;
    private FSMManager  m_FsmManager    = null;

    private void Awake()
    {
        m_Ball = SingletonMB<Ball>.Instance;
        m_FsmManager        = SingletonMB<FSMManager>.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        // Stopping coroutines first keeps a running SlowTimeFlow from overwriting the scale set
        // for the new phase. Phases not listed leave time as it is.
        StopAllCoroutines();

        switch(_Gamephase)
        {
            case GamePhase.MAIN_MENU:
                {
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = 0.02f;
                    break;
                }
            case GamePhase.KICKOFF:
                {
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = 0.02f;
                    break;
                }
            case GamePhase.TOUCHDOWN:
            case GamePhase.OVERTIME:
            case GamePhase.GAME_MODE_BREAK:
                {
                    Time.timeScale      = 0.07f;
                    // At 7 percent speed the physics step becomes 0.02 × 0.07 = 0.0014 s of game
                    // time.
                    Time.fixedDeltaTime = 0.02f * Time.timeScale;
                    break;
                }
            case GamePhase.ENDTIME:
                {
                    Time.timeScale = 0.07f;
                    Time.fixedDeltaTime = 0.02f * Time.timeScale;
                    break;
                }
            case GamePhase.EXTRATIME:
                {
                    // A zero scale freezes gameplay, and the physics step is put back to its
                    // normal 0.02.
                    Time.timeScale = 0;
                    Time.fixedDeltaTime = 0.02f;
                    break;
                }
            case GamePhase.SUCCESS:
                {
                    Time.timeScale = 0;
                    Time.fixedDeltaTime = 0.02f;
                    break;
                }
            case GamePhase.FAILURE:
                {
                    Time.timeScale = 0;
                    Time.fixedDeltaTime = 0.02f;
                    break;
                }                
        }
    }

    public void ShockWave(Transform _Target, float _Radius, PlayerType _PlayerType)
    {
        Instantiate(m_FxShockWavePrefab, _Target.position, Quaternion.identity);

        if (_PlayerType != PlayerType.Human)
            return;

        // Only the user's shock waves slow time.
        SlowTime(0.2f);
    }

    public void SlowTime(float _Duration)
    {
        // Restarting replaces any ramp already in progress.
        StopAllCoroutines();
        StartCoroutine(SlowTimeFlow(_Duration));
    }

    public IEnumerator SlowTimeFlow(float _Duration)
    {
        Time.timeScale = 0.07f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;

        // Starting from 0.07, the scale rises by 0.1 per step: 0.17, 0.27, … 0.97, 1.07. That
        // makes ten real-time waits of _Duration/10, e.g. 0.02 s each for a 0.2 s slow. The scale
        // then snaps to exactly 1. Real-time waits are used so the slow scale does not stretch
        // them.
        while (Time.timeScale < 1)
        {
            Time.timeScale += 0.1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            yield return new WaitForSecondsRealtime(_Duration / 10);
        }

        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        yield return null;
    }
}
