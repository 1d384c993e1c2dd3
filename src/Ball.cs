/*
 * Keeps a single ball that tracks which player carries it, moves with that player's ball anchor
 * every frame, pushes itself back inside the pitch when it leaves the bounds, and fires one
 * touchdown per kickoff when a carrier crosses the scoring line on their side. Every change of
 * possession goes through the Holder setter, which updates Team, may vibrate for a human carrier
 * and raises OnBallHolderChange. A collision with a player who is not bumped or ragdolled claims a
 * free ball. Game phase changes from FSMManager show or hide the object and call Reset, which
 * clears the holder, the velocity and the touchdown latch.
 */
using UnityEngine;
using UnityEngine.Events;

public class Ball : SingletonMB<Ball>
{
    // Events
    public UnityAction<bool> OnTrailEnable = delegate (bool _IsEnable) { };
    public UnityAction<Team, Player> OnTouchDown = delegate (Team _Team, Player _Scorer) { };

    public UnityAction<Player, Player, float> OnBallHolderChange = delegate (Player _Holder, Player _LastHolder, float _YardPosition) { };

    [Header("HOLDER")]
    [SerializeField] Team m_Team = Team.None;
    [SerializeField] Player m_Holder = null;

    [Header("PITCH")]
    public float m_PitchSizeX;
    public float m_PitchSizeZ;
    public float m_TouchDownPositionZ;
    public float m_PitchLength;

    [Header("DEBUG")]
    [SerializeField] bool m_DisplayGizmos = false;
    bool m_IsTouchDown = false;

    //References
    Rigidbody m_Rigidbody;
    FSMManager m_FsmManager;
    BallSkin m_BallSkin;
    UserInfo m_UserInfo;

    public float BallPitchPosition
    {
        get
        {
            // Shifts z so the near end of the pitch (-m_PitchSizeZ) reads 0; with m_PitchSizeZ
            // 200, a z of -150 gives 50.
            return transform.position.z + m_PitchSizeZ;
        }
    }

    public float BallYardPosition
    {
        // Percentage along the pitch: with m_PitchSizeZ 200 the length is 400 (set in Awake), so z
        // 0 gives 200 * 100 / 400 = 50.
        get { return BallPitchPosition * 100 / m_PitchLength; }
    }

    public Team Team
    {
        get { return m_Team; }
        set { m_Team = value; }
    }

    public Player Holder
    {
        get { return m_Holder; }
        set
        {
            // Assigning the current holder again returns early, so there is no haptic and no
            // event.
            if (m_Holder == value)
            {
                return;
            }

            Player _LastHolder = m_Holder;
            m_Holder = value;

            // Team follows the holder, and a null holder leaves the ball neutral (Team.None).
            Team = (m_Holder != null) ? m_Holder.Team : Team.None;

            if (m_Holder && m_Holder.PlayerType == PlayerType.Human && m_UserInfo.IsVibration)
            {
                HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Medium);
            }

            // Listeners get the new holder, the previous holder and the yard position at the
            // moment of change.
            OnBallHolderChange(value, _LastHolder, BallYardPosition);
        }
    }

    public bool IsBallHolder(Player _Player)
    {
        return _Player == Holder;
    }

    public void CheckDropBall(Player _Player)
    {
        if (Holder == null)
        {
            return;
        }

        // Only the current holder can drop the ball; calls with any other player do nothing.
        if (_Player == Holder)
        {
            Holder = null;
        }
    }

    private void Awake()
    {
        // Derived from the half-size, so any inspector value of m_PitchLength is overwritten here.
        m_PitchLength = m_PitchSizeZ * 2;

        m_UserInfo = UserInfo.Instance;
        m_FsmManager = FSMManager.Instance;
        m_FsmManager.onGamePhaseChanged += OnGamePhaseChanged;

        m_Rigidbody = GetComponent<Rigidbody>();
    }

    private void OnGamePhaseChanged(GamePhase _Gamephase)
    {
        // The ball is hidden only in MAIN_MENU. Physics is switched back on in every phase, and
        // only SHOP turns it off again below.
        gameObject.SetActive(_Gamephase != GamePhase.MAIN_MENU);
        m_Rigidbody.isKinematic = false;

        switch (_Gamephase)
        {
            case GamePhase.SUCCESS:
            case GamePhase.FAILURE:
                Reset();
                break;

            case GamePhase.SHOP:
                Reset();
                // The shop phase parks the ball at a fixed display position and freezes it as
                // kinematic.
                transform.position = new Vector3(12.8f, 6.2f, -373f);
                m_Rigidbody.isKinematic = true;
                break;

            case GamePhase.KICKOFF:
                Reset();
                break;

            case GamePhase.MAIN_MENU:
                Reset();
                break;

            default:
                break;
        }
    }

    void Update()
    {
        CheckPitchLimit();
        CheckTouchDown();

        if (Holder)
        {
            // While held, the ball is placed on the holder's ball anchor each frame, so physics
            // does not move it.
            transform.position = Holder.m_BallPosition.position;
        }
    }

    private void CheckPitchLimit()
    {
        // The bounds form a box of ±m_PitchSizeX by ±m_PitchSizeZ centred on the world origin.
        if (transform.position.x > m_PitchSizeX || transform.position.x < -m_PitchSizeX || transform.position.z > m_PitchSizeZ || transform.position.z < -m_PitchSizeZ)
        {
            //Reset
            if (Holder != null)
            {
                Player _HolderPlayer = Holder;
                // Holder is cleared first, so the CheckDropBall call that follows returns at its
                // null check.
                Holder = null;
                CheckDropBall(_HolderPlayer);

                // The former carrier goes back to idle.
                _HolderPlayer.State = MoveState.Idle;
            }

            // Points toward the world origin. The ball jumps 20 units inward and gets a speed of
            // 20 that way; at (0,0,250) it moves to z 230.
            Vector3 _TargetDirection = -transform.position.normalized;

            transform.position += _TargetDirection * 20;
            m_Rigidbody.velocity = _TargetDirection * 20;
        }
    }

    private void CheckTouchDown()
    {
        if (m_FsmManager.currentPhase != GamePhase.KICKOFF)
        {
            return;
        }

        // m_IsTouchDown latches after the first score, so the event fires once until Reset clears
        // it.
        if (Holder == null || m_IsTouchDown)
        {
            return;
        }

        // Team A scores past +m_TouchDownPositionZ and Team B past -m_TouchDownPositionZ; a
        // carrier crossing the other line scores nothing.
        if (transform.position.z > m_TouchDownPositionZ && Holder.Team == Team.A)
        {
            m_IsTouchDown = true;
            OnTouchDown(Team.A, m_Holder);
        }

        if (transform.position.z < -m_TouchDownPositionZ && Holder.Team == Team.B)
        {
            m_IsTouchDown = true;
            OnTouchDown(Team.B, m_Holder);
        }
    }

    #region DEBUG
    private void OnDrawGizmos()
    {
        if (!m_DisplayGizmos)
        {
            return;
        }

        Gizmos.color = Color.green;
        // The green box shows the pitch limits and the yellow box the touchdown lines.
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_PitchSizeX * 2, 2, m_PitchSizeZ * 2));

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_PitchSizeX * 2, 2, m_TouchDownPositionZ * 2));
    }
    #endregion DEBUG

    #region COLLIDER
    void OnCollisionEnter(Collision _Collision)
    {
        Player _Player = _Collision.transform.GetComponent<Player>();

        // Only a free ball can be picked up; contacts while it is held are ignored.
        if (_Player && Holder == null)
        {
            // Players who are knocked down or ragdolled cannot take the ball.
            if (_Player.State == MoveState.Bumped || _Player.State == MoveState.Ragdoll)
            {
                return;
            }

            Holder = _Player;
            _Player.State = MoveState.BallHolder;
        }
    }
    #endregion COLLIDER

    public void Reset()
    {
        m_Rigidbody.angularVelocity = Vector3.zero;
        m_Rigidbody.velocity = Vector3.zero;
        transform.rotation = Quaternion.identity;

        // The trail is switched off before the move to (0,5,0) and back on after it.
        OnTrailEnable(false);
        transform.position = Vector3.up * 5;
        m_IsTouchDown = false;
        OnTrailEnable(true);
        // Holder is cleared last, so OnBallHolderChange reports the yard position of the reset
        // spot.
        Holder = null;
    }
}
