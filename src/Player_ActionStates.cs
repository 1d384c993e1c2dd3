/*
 * Defines the MoveState values used by the animation, FX and dodge code, plus two helpers that act
 * on a PhysicBody. Booster sets the body's speed to a fixed boost value when enabled and raises
 * OnBoosterActivated. Dash fills a gauge while directional input arrives. Releasing input with a
 * full gauge triples the body's speed for m_DashDuration through ActionDelayManager, then
 * re-enables rotation and sets speed to half MaxSpeed. Any game-phase change zeroes speed and the
 * gauge.
 */
using System;
using UnityEngine;

/// <summary>
/// Action that player of this team could do
/// </summary>
public enum MoveState
{
    Idle,
    Run,
    Sprint,
    BallHolder,
    Bumped,
    Ragdoll
}

public class Booster
{
    #region Private Member Variables

    private PlayerType m_PlayerType;
    private PhysicBody m_PhysicBody;
    private bool m_IsActive;
    private float m_BoostSpeed;

    #endregion

    #region Events

    public UnityEngine.Events.UnityAction OnBoosterActivated = () => { };

    #endregion

    #region Constructor

    public Booster(PhysicBody _PhysicBody, float _BoostSpeed, bool _IsActive)
    {
        // Reads the player type through _PhysicBody.Player, which must be non-null at
        // construction.
        PlayerType = _PhysicBody.Player.PlayerType;
        m_PhysicBody = _PhysicBody;
        IsActive = _IsActive;
        m_BoostSpeed = _BoostSpeed;
    }
    #endregion

    #region Properties

    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
        set
        {
            m_IsActive = value;
        }
    }

    public PlayerType PlayerType
    {
        get
        {
            return m_PlayerType;
        }
        set
        {
            m_PlayerType = value;
        }
    }
    #endregion

    /// <summary>
    /// Does nothing while IsActive is false. When active, the speed is replaced by the boost value,
    /// not added to it.
    /// </summary>
    public void Active()
    {
        if (IsActive)
        {
            m_PhysicBody.Speed = m_BoostSpeed;
            OnBoosterActivated();
        }
    }
}

public class Dash
{
    #region Private Member Variables

    /// <summary>
    /// Gauge fill per second of direction input: from empty, the gauge is full after about 0.71 s.
    /// </summary>
    private const float c_DashProgressSpeed = 1.4f;
    private bool m_IsDashReady;
    private bool m_IsDashing;
    private float m_DashProgress;
    private float m_DashDuration;
    private PhysicBody m_PhysicBody;
    private PlayerFxController m_FxController;
    private Controller m_Controller;
    private FSMManager m_FsmManager;
    private ActionDelay m_ActionDelay;
    #endregion

    #region Properties

    private bool IsDashReady
    {
        get
        {
            return m_IsDashReady;
        }
        set
        {
            m_IsDashReady = value;
        }
    }

    private bool IsDashing
    {
        get
        {
            return m_IsDashing;
        }
        set
        {
            m_IsDashing = value;
        }
    }

    private float DashProgress
    {
        get
        {
            return m_DashProgress;
        }
        set
        {
            // Clamps to 0..1, then checks readiness and updates the UI gauge on every assignment,
            // so ResetProgress also pushes 0 to the gauge.
            m_DashProgress = Mathf.Clamp01(value);
            CheckIfDashReady(m_DashProgress);
            m_FxController.DashJaugeDisplay(m_DashProgress);
        }
    }
    #endregion

    #region Constructors

    public Dash(PhysicBody _PhysicBody, PlayerFxController _FxController, Controller _Controller, float _DashDuration)
    {
        m_PhysicBody = _PhysicBody;
        m_DashDuration = _DashDuration;
        m_FxController = _FxController;
        m_Controller = _Controller;
        m_FsmManager = SingletonMB<FSMManager>.Instance;

        m_Controller.OnInputUp += OnInputUp;
        m_Controller.OnDirectionReceived += OnDirectionReceived;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;
    }

    #endregion

    #region Events Listeners

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        InitializeDash();
    }

    private void CheckIfDashReady(float _CurrentProgress)
    {
        // Ready means full progress and no dash running. Once IsDashReady is true this returns
        // early, so the ready animation and haptic fire once per fill. Only ResetDash and
        // InitializeDash set it back to false.
        bool tempIsReady = _CurrentProgress >= 1 && IsDashing == false;

        if (IsDashReady)
        {
            return;
        }

        if (tempIsReady)
        {
            m_FxController.DashReadyAnimation();
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Medium);
        }

        IsDashReady = tempIsReady;
    }

    private void OnDirectionReceived(Vector2 _Direction)
    {
        if (IsDashing)
        {
            return;
        }

        // Each call adds 1.4 × Time.deltaTime. The property setter clamps the total.
        DashProgress += c_DashProgressSpeed * Time.deltaTime;
    }

    private void OnInputUp(Vector2 _ScreenPosition)
    {
        // Releasing input with a full gauge dashes, unless a dash is running; releasing early just
        // empties the gauge.
        if (IsDashReady && !IsDashing)
        {
            ActiveDash();
        }

        ResetProgress();
    }
    #endregion

    #region Gameplay Methods

    private void ActiveDash()
    {
        m_PhysicBody.RotationActive = false;
        IsDashing = true;
        // For example, a speed of 6 becomes 18 for the whole dash.
        m_PhysicBody.Speed = m_PhysicBody.Speed * 3.0f;
        // Schedules ResetDash to run after m_DashDuration and keeps the returned delay in
        // m_ActionDelay.
        m_ActionDelay = SingletonMB<ActionDelayManager>.Instance.DelayAction(m_DashDuration, ResetDash, false);
    }

    private void ResetProgress()
    {
        DashProgress = 0;
    }

    private void SkipDash()
    {
        if(m_ActionDelay)
        {
            m_ActionDelay.SkipDelayer();
        }
    }

    private void ResetDash()
    {
        m_PhysicBody.RotationActive = true;
        // With MaxSpeed 10, the player leaves the dash at speed 5.
        m_PhysicBody.Speed = m_PhysicBody.MaxSpeed * 0.5f;
        IsDashing = false;
        ResetProgress();
        IsDashReady = false;
    }

    private void InitializeDash()
    {
        // Runs on every phase change: stops the body and clears the dash and gauge flags.
        m_PhysicBody.Speed = 0;
        IsDashing = false;
        ResetProgress();
        IsDashReady = false;
    }
    #endregion
}
