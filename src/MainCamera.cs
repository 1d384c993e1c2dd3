/*
 * Places the camera rig (this transform) and its child Camera according to the game phase. Menu,
 * shop, career and result phases get fixed poses, KICKOFF gets a preset pose from
 * m_CameraSettings, and TOUCHDOWN, OVERTIME and unlisted phases get a view centred on the ball
 * that spins. During KICKOFF, FixedUpdate eases the rig toward m_Player and may slide the child
 * camera toward the player's desired direction. Phase events from FSMManager and category events
 * from ShopView trigger the pose changes. m_Player must be assigned from outside before following
 * starts.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Camera behaviour
/// </summary>
public class MainCamera : SingletonMB<MainCamera>
{
    #region Public Member Variables

    [HideInInspector]
    public Player m_Player = null;

    #endregion

    #region Public Serialized Variables

    /// <summary>
    /// Yaw speed in degrees per unscaled second, applied in Update during the TOUCHDOWN, OVERTIME
    /// and CARREER phases.
    /// </summary>
    public float m_TouchdownRotationSpeed = default;
    /// <summary>
    /// Awake sets this to 3, replacing any inspector value.
    /// </summary>
    public float m_RotationSpeed = default;

    #endregion

    #region Serialized Private Member Variables

    [SerializeField]
    private CameraData[] m_CameraSettings = default;

    /// <summary>
    /// Indexes m_CameraSettings and must be in range, or SetUpBasicSettings throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField]
    private int m_CameraIndex = default;

    #endregion

    #region Private Member Variables

    /// <summary>
    /// Derived from the active preset in SetUpBasicSettings. Any value set in the inspector is
    /// overwritten in Awake.
    /// </summary>
    [SerializeField]
    private bool m_CameraLookDirection = false;

    [HideInInspector]
    public ParticuleSystemController m_FxRankUp;

    private Transform m_Transform = null;
    private FSMManager m_FsmManager = null;
    private Camera m_Camera = null;
    private Ball m_Ball = null;
    private ShopView m_ShopView = null;

    #endregion

    #region Cameras positions

    /// <summary>
    /// These three cached values make up the KICKOFF pose, and CameraLookAtDirection uses them as
    /// its anchor.
    /// </summary>
    private Vector3 m_BasicLocalPosition;

    private Quaternion m_BasicLocalHolderRotation;

    private Quaternion m_BasicLocalRotation;

    #endregion

    #region Serialized Variables

    [Header("Caracteristics")]
    public float m_SpeedMin = 1.5f;

    public float m_SpeedMax = 10f;

    /// <summary>
    /// This field is not serialized, so the offset distance stays at 20 units.
    /// </summary>
    [Header("Look Direction")]
    private float m_LookDistanceDirection = 20f;

    #endregion

    #region public properties

    public int CameraIndex
    {
        get
        {
            return m_CameraIndex;
        }
        set
        {
            // Recomputes the cached preset pose at once. The rig only moves to it on the next
            // KICKOFF phase change, though the look-direction easing starts using the new anchor
            // right away.
            m_CameraIndex = value;
            SetUpBasicSettings(m_CameraIndex);
        }
    }
    #endregion

    #region Unity Calls

    /// <summary>
    /// Called on script awake
    /// </summary>
    void Awake()
    {
        m_Transform = transform;
        m_Camera = GetComponentInChildren<Camera>();

        // Runs before the singleton lookups so the cached pose exists before any phase event can
        // arrive.
        SetUpBasicSettings(m_CameraIndex);

        m_RotationSpeed = 3f;

        m_Ball = SingletonMB<Ball>.Instance;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_ShopView = SingletonMB<ShopView>.Instance;

        m_FsmManager.onGamePhaseChanged += GamePhaseChange;

        m_FxRankUp = GetComponentInChildren<ParticuleSystemController>();

        m_ShopView.OnShopCategoryChange += OnShopCategoryChange;
    }
    #endregion

    #region Event listeners

    private void OnShopCategoryChange(ShopView.EShopCategory _NewCategory, ShopView.EShopCategory _OldCategory)
    {
        // Category changes outside the SHOP phase are ignored. Entering SHOP reads the current
        // category through SetCameraToShop.
        if(m_FsmManager.currentPhase == GamePhase.SHOP)
        {
            SetCameraToShop(_NewCategory);
        }
    }

    #endregion

    #region Gameplay Stuff

    private void SetUpBasicSettings(int _CameraIndex)
    {
        m_BasicLocalPosition = m_CameraSettings[_CameraIndex].m_Position;
        m_BasicLocalRotation = Quaternion.Euler(new Vector3(m_CameraSettings[_CameraIndex].m_VerticalRotation, 0.0f, 0.0f));
        m_BasicLocalHolderRotation = Quaternion.Euler(new Vector3(0.0f, m_CameraSettings[_CameraIndex].m_HorizontalRotation, 0.0f));
        // Look-direction is enabled for a horizontal rotation of zero or below: -30 or 0 enables
        // it, 45 disables it.
        m_CameraLookDirection = m_CameraSettings[_CameraIndex].m_HorizontalRotation <= 0.0f;
    }

    private void SetCameraToShop(ShopView.EShopCategory? _Category = null)
    {
        // A null argument means "use ShopView's current category". PITCH gets its own pose, and
        // every other category shares the default pose.
        if (_Category == null) _Category = m_ShopView.CurrentCategory;

        switch (_Category.Value)
        {
            case ShopView.EShopCategory.PITCH:

                transform.rotation = Quaternion.Euler(0, 0, 0);
                transform.position = new Vector3(0f, 209f, -603f);
                m_Camera.transform.localPosition = new Vector3(-1f, 5.8f, -78.7f);
                m_Camera.transform.localRotation = Quaternion.Euler(40.9f, 0f, 0f);
                break;
            default:

                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0.9f, -1.4f, -411.5f);
                m_Camera.transform.localPosition = new Vector3(-1, 5.8f, -78.7f);
                m_Camera.transform.localRotation = Quaternion.Euler(21.5f, 2.2f, 0);
                break;
        }
    }

    /// <summary>
    /// Called when phase changed
    /// </summary>
    /// <param name="_Gamephase"></param>
    private void GamePhaseChange(GamePhase _Gamephase)
    {
        // MAIN_MENU and SUBSCRIPTION set only the rig's local rotation and the child pose, leaving
        // the rig's position where it was.
        switch (_Gamephase)
        {
            case GamePhase.MAIN_MENU:
            case GamePhase.SUBSCRIPTION:
                transform.localRotation = Quaternion.Euler(0, 180, 0);
                m_Camera.transform.localPosition = new Vector3(-1f, 24.87f, -66f);
                m_Camera.transform.localRotation =  Quaternion.Euler(0.6f, 0f, 0f);
                break;
            case GamePhase.SHOP:
                SetCameraToShop();
                break;
            case GamePhase.CARREER:
                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0, 0, -415.15f);
                m_Camera.transform.localPosition = new Vector3(0, 7.5f, -42);
                m_Camera.transform.localRotation = Quaternion.Euler(30.7f, 0.2f, 0);
                break;
            case GamePhase.SUCCESS:
            case GamePhase.FAILURE:
                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0, 0, -60f);
                m_Camera.transform.localPosition = new Vector3(-1f, 4f, -155.8f);
                m_Camera.transform.localRotation = Quaternion.Euler(0, 2.2f, 0);
                break;
            case GamePhase.TOURNAMENT_VICTORY:
                transform.rotation = Quaternion.Euler(0, 180, 0);
                transform.position = new Vector3(0, 0, 54.4f);
                m_Camera.transform.localPosition = new Vector3(0, 30.62f, -38.9f);
                m_Camera.transform.localRotation = Quaternion.Euler(20.2f, 0, 0);
                break;
            // TOUCHDOWN, OVERTIME and any phase not listed snap the rig onto the ball's flattened
            // position. The child camera keeps its x and z and only gets a new height and tilt.
            case GamePhase.TOUCHDOWN:
            case GamePhase.OVERTIME:
            default:
                transform.position = m_Ball.transform.position.Flat();
                transform.localRotation = Quaternion.Euler(0, 230f, 0);

                Vector3 tempPosition = m_Camera.transform.localPosition;
                Quaternion tempRotation = m_Camera.transform.localRotation;
                tempPosition.y = 35f;
                tempRotation = Quaternion.Euler(10, 0, 0);
                m_Camera.transform.localPosition = tempPosition;
                m_Camera.transform.localRotation = tempRotation;

                break;

            // Restores the preset pose cached by SetUpBasicSettings. The case order does not
            // matter, so KICKOFF is still matched even though it comes after default.
            case GamePhase.KICKOFF:
                transform.localRotation = m_BasicLocalHolderRotation;
                m_Camera.transform.localPosition = m_BasicLocalPosition;
                m_Camera.transform.localRotation = m_BasicLocalRotation;
                break;
        }
    }

    /// <summary>
    /// Called on physics update
    /// </summary>
    void FixedUpdate()
    {
        // just for precaution
        if (m_Player)
        {
            // while in normal gameplay mode
            if (m_FsmManager.currentPhase == GamePhase.KICKOFF)
            {
                // The Lerp factor is fixedDeltaTime × speed. With a 0.02 step and m_SpeedMax 10
                // the rig closes 20% of the gap each step; with m_SpeedMin 1.5 it closes 3% while
                // movement is inactive.
                float tempSpeed = (m_Player.m_MoveSystem.m_PhysicBody.MovementActive == false) ? m_SpeedMin : m_SpeedMax;
                //smooth
                Vector3 tempSmoothPosition = Vector3.Lerp(m_Transform.position,
                    m_Player.transform.position.Flat(), Time.fixedDeltaTime * tempSpeed);
                // Update target position
                m_Transform.position = tempSmoothPosition;

                // look at desired direction
                if (m_CameraLookDirection == true)
                    CameraLookAtDirection();
            }
        }
    }

    private void Update()
    {
        if (m_FsmManager.currentPhase == GamePhase.TOUCHDOWN || m_FsmManager.currentPhase == GamePhase.OVERTIME)
        {
            // Uses unscaled time, so the spin and the ball follow keep going when the time scale
            // is lowered. A speed of 30 gives 30 degrees per real second.
            m_Transform.rotation = m_Transform.rotation * Quaternion.AngleAxis(Time.unscaledDeltaTime * m_TouchdownRotationSpeed, Vector3.up);

            Vector3 tempSmoothPosition = Vector3.Lerp(m_Transform.position,
                    m_Ball.transform.position.Flat(), Time.unscaledDeltaTime * m_SpeedMax);

            m_Transform.position = tempSmoothPosition;
        }

        // In CARREER the rig spins in place without following anything.
        if (m_FsmManager.currentPhase == GamePhase.CARREER)
        {
            m_Transform.rotation = m_Transform.rotation * Quaternion.AngleAxis(Time.unscaledDeltaTime * m_TouchdownRotationSpeed, Vector3.up);
        }
    }
    #endregion

    #region Gameplay Methods

    /// <summary>
    /// The target is the basic local position plus the preset yaw applied to the normalized desired
    /// direction, times 20. A forward direction at yaw 0 gives an offset of (0,0,20). A zero
    /// direction normalizes to zero, so the target is the basic position. The factor of 0.02 × 3 ×
    /// 0.3 = 0.018 makes the easing slow.
    /// </summary>
    private void CameraLookAtDirection()
    {
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
            return;

        // get direction
        Vector3 tempDirection = m_Player.m_MoveSystem.m_PhysicBody.DesiredDirection;

        // calculate camera's local position based on rotation
        Vector3 tempCameraPos = m_BasicLocalPosition + (m_BasicLocalHolderRotation * tempDirection.normalized) * m_LookDistanceDirection;

        // aim camera's local position at positions (smoothing)
        m_Camera.transform.localPosition = Vector3.Lerp(m_Camera.transform.localPosition, tempCameraPos, Time.fixedDeltaTime * m_RotationSpeed * 0.3f);
    }
    #endregion
}
