/*
 * Each frame of the KICKOFF phase, picks a character animation from the PhysicBody's speed and
 * State, writes the matching MoveState back into the body, and raises OnOverSpeed. Initialize must
 * run before the first Update, because Update and the methods it calls use the FSM manager, body
 * and skin references that Initialize fills. Animations play through the child skin controller's
 * skin, and only while that skin object is active.
 */
using UnityEngine;
using DG.Tweening;

public class AnimatorController : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// Raised on every KICKOFF frame with the current over-speed flag, not only when it changes.
    /// The empty default lambda lets it be invoked with no subscribers.
    /// </summary>
    public UnityEngine.Events.UnityAction<bool> OnOverSpeed = (bool _IsActive) => { };

    #endregion

    #region Private Member Variables

    private StateTransitionData m_StateTransitionData;
    private CharacterSkinController m_SkinController;
    private PhysicBody m_PhysicBody;
    private FSMManager m_FsmManager;

    #endregion

    #region Custom Methods

    public void Initialize(StateTransitionData _StateTransitionData)
    {
        m_StateTransitionData = _StateTransitionData;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_SkinController = GetComponentInChildren<CharacterSkinController>();
        m_PhysicBody = GetComponent<PhysicBody>();
    }

    #endregion

    #region Unity Methods

    private void Update()
    {
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
        {
            return;
        }

        DefineAnimation();
    }

    #endregion

    #region Gameplay Methods

    private void DefineAnimation()
    {
        // The 0.1 margin keeps small overshoots out: with OverallMaxSpeed 10, the flag is true
        // only above 10.1.
        bool tempIsOverSpeed = m_PhysicBody.Speed > m_PhysicBody.OverallMaxSpeed + 0.1f;
        OnOverSpeed(tempIsOverSpeed);

        // Bumped plays Hit and skips all speed checks. Ragdoll returns without playing anything or
        // changing State, so the body keeps that state until other code changes it.
        switch (m_PhysicBody.State)
        {
            case MoveState.Bumped:
                SetAnimationTo("Hit");
                return;

            case MoveState.Ragdoll:
                return;

            default:
                break;
        }

        //Ball Holder
        if (m_PhysicBody.BallHolder)
        {
            //Ball Holder Idle
            if (m_PhysicBody.Speed <= m_StateTransitionData.m_IdleSpeed)
            {
                // A ball holder stays in BallHolder at any speed. Only the clip differs: Idle at
                // or below IdleSpeed, RunningBall above it. The sprint threshold is never checked
                // here.
                SetAnimationTo("Idle");
                m_PhysicBody.State = MoveState.BallHolder;
            }
            //Ball Holder Run
            else
            {
                SetAnimationTo("RunningBall");
                m_PhysicBody.State = MoveState.BallHolder;
            }
            return;
        }

        // Idle
        if (m_PhysicBody.Speed <= m_StateTransitionData.m_IdleSpeed)
        {
            // Thresholds worked through with IdleSpeed 1 and SprintSpeed 8: speed 1 gives Idle, 5
            // gives Run, exactly 8 still gives Run, and 8.5 gives Sprint.
            SetAnimationTo("Idle");
            m_PhysicBody.State = MoveState.Idle;
        }
        // Run
        else if (m_PhysicBody.Speed > m_StateTransitionData.m_IdleSpeed && m_PhysicBody.Speed <= m_StateTransitionData.m_SprintSpeed)
        {
            m_PhysicBody.State = MoveState.Run;
            SetAnimationTo("Running");
        }
        //Sprinting
        else if (m_PhysicBody.Speed > m_StateTransitionData.m_SprintSpeed)
        {
            SetAnimationTo("Sprinting");
            m_PhysicBody.State = MoveState.Sprint;
        }
    }
    #endregion

    #region Goodies stuff


    /// <summary>
    /// Returns without playing anything when the skin's GameObject is inactive. The requested clip
    /// is passed on with a fixed second argument of 1.
    /// </summary>
    private void SetAnimationTo(string _AnimationName)
    {
        if (!(m_SkinController.m_CharacterSkin.gameObject.activeSelf)) return;

        m_SkinController.m_CharacterSkin.PlayAnimation(_AnimationName, 1f);
    }

    #endregion
}
