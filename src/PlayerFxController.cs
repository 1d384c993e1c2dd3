/*
 * Turns events from a player's sibling components into visual and haptic feedback. Input drives
 * the direction arrow and dash gauge, move-state changes switch the running and sprinting trails,
 * AnimatorController toggles the over-speed effect, PhysicBody collisions spawn an effect, and
 * successful tackles and dodges can trigger a boost effect. Initialize fetches the siblings and
 * the FSMManager and FXManager singletons, then subscribes, so those components must already exist
 * on the same GameObject. Dash also writes to the gauge through DashJaugeDisplay and
 * DashReadyAnimation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerFxController : MonoBehaviour
{
    #region Private Member Variables

    private FSMManager m_FsmManager;
    private Player m_Player;
    private PhysicBody m_PhysicBody;
    private DodgeDetector m_DodgeDetector;
    private Controller m_InputController;
    private BoosterData m_BumpBoosterData;
    private BoosterData m_DodgeBoosterData;
    private AnimatorController m_AnimatorController;
    private FXManager m_FxManager;

    #endregion

    #region Private Serialized Variables

    [Header("Movement FX")]
    [SerializeField]
    private Transform m_DirectionArrow = default;

    [SerializeField]
    private Image m_DashJauge = default;

    [SerializeField]
    private Animator m_DashJaugeAnimator = default;


    [SerializeField]
    private ParticleSystem m_FxRunning = default;

    [SerializeField]
    private ParticleSystem m_FxSprinting = default;

    [SerializeField]
    private ParticleSystem m_FxOverSpeed = default;

    [SerializeField]
    private ParticleSystem m_FxBoosting = default;

    [Header("Collision FX")]
    [SerializeField]
    private GameObject m_FxCollision = default;

    #endregion

    #region Constants

    /// <summary>
    /// Gauge fill per second while direction input arrives. At 60 fps each frame adds about 0.0167.
    /// </summary>
    private const float c_DashFillUpSpeed = 1f;
    #endregion

    #region Public Methods

    public void Initialize(BoosterData _BumpBooster, BoosterData _DodgeBooster)
    {
        m_BumpBoosterData = _BumpBooster;
        m_DodgeBoosterData = _DodgeBooster;

        m_Player = GetComponent<Player>();
        m_PhysicBody = GetComponent<PhysicBody>();
        m_DodgeDetector = GetComponent<DodgeDetector>();
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_InputController = GetComponent<Controller>();
        m_AnimatorController = GetComponent<AnimatorController>();
        m_FxManager = SingletonMB<FXManager>.Instance;

        m_Player.OnStateChange += OnStateChanged;
        m_DodgeDetector.OnDodge += OnDodge;
        m_PhysicBody.OnCollisionAnyDirection += OnCollisionFromAnyDirection;
        m_PhysicBody.OnTackleResult += OnTackleResult;
        m_InputController.OnDirectionReceived += OnDirectionReceived;
        m_InputController.OnInputUp += OnInputUp;
        m_AnimatorController.OnOverSpeed += OnOverSpeed;

        // The arrow starts visible only for human players, and the over-speed effect always starts
        // hidden.
        m_DirectionArrow.gameObject.SetActive(m_Player.PlayerType == PlayerType.Human);
        m_FxOverSpeed.gameObject.SetActive(false);
    }

    public void DashJaugeDisplay(float _FillAmount)
    {
        m_DashJauge.fillAmount = _FillAmount;
    }

    public void DashReadyAnimation()
    {
        m_DashJaugeAnimator.Play("IsReady");
    }
    #endregion

    #region Event Listeners

    /// <summary>
    /// Only human players toggle the effect, so AI players never show it.
    /// </summary>
    private void OnOverSpeed(bool _IsOverSpeed)
    {
        if(m_Player.PlayerType == PlayerType.Human)
        {
            m_FxOverSpeed.gameObject.SetActive(_IsOverSpeed);
        }
    }

    /// <summary>
    /// Releasing input hides the arrow for every player type.
    /// </summary>
    private void OnInputUp(Vector2 _ScreenPos)
    {
        m_DirectionArrow.gameObject.SetActive(false);
    }

    private void OnDirectionReceived(Vector2 _Direction)
    {
        if (m_FsmManager.currentPhase == GamePhase.KICKOFF)
        {
            if (m_Player.PlayerType == PlayerType.Human)
            {
                ArrowRotation();
            }
        }
    }

    private void OnTackleResult(CollisionData _CollisionData, TackleResult _Result)
    {
        // The boost effect needs all three conditions: a successful tackle, an active bump boost,
        // and a cohort string exactly equal to "WithBumpBoost". It then plays the boost particles
        // and calls SlowTime with 0.1.
        if(_Result == TackleResult.Success && m_BumpBoosterData.m_IsBoostActive && CyveBex.GetPlayerCohort() == "WithBumpBoost")
        {
            m_FxBoosting.Play();
            m_FxManager.SlowTime(0.1f);
        }
    }

    private void OnCollisionFromAnyDirection(CollisionData _CollisionData)
    {
        // Spawns a new instance at the player's position on every collision. This class never
        // destroys it.
        Instantiate(m_FxCollision, transform.position, Quaternion.identity);
    }

    private void OnDodge(Player _Dodger)
    {
        if (m_DodgeBoosterData.m_IsBoostActive && CyveBex.GetPlayerCohort() == "WithDodgeBoost")
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
            m_FxBoosting.Play();
            m_FxManager.SlowTime(0.1f);
        }
    }

    private void OnStateChanged(MoveState _State)
    {
        // Does nothing when the reported state equals the player's current State.
        if(_State == m_Player.State)
        {
            return;
        }

        // Idle and any other unlisted state fall through to default and leave both trails as they
        // were. BallHolder shows both trails, the same as Sprint.
        switch (_State)
        {
            case MoveState.Bumped:
                m_FxRunning.gameObject.SetActive(false);
                m_FxSprinting.gameObject.SetActive(false);
                break;
            case MoveState.Ragdoll:
                m_FxRunning.gameObject.SetActive(false);
                m_FxSprinting.gameObject.SetActive(false);
                break;
            case MoveState.Run:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(false);
                break;
            case MoveState.Sprint:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(true);
                break;
            case MoveState.BallHolder:
                m_FxRunning.gameObject.SetActive(true);
                m_FxSprinting.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    #endregion

    #region Private Methods

    private void ArrowRotation()
    {
        m_DirectionArrow.gameObject.SetActive(true);
        // Points the arrow along the desired direction, then pitches it 90 degrees about X.
        m_DirectionArrow.transform.rotation = Quaternion.LookRotation(m_PhysicBody.DesiredDirection, Vector3.up);
        m_DirectionArrow.transform.rotation *= Quaternion.Euler(90, 0, 0);
        m_DashJauge.fillAmount = m_DashJauge.fillAmount + c_DashFillUpSpeed * Time.deltaTime;
    }
    #endregion
}
