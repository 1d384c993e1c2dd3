/*
 * Connects a player's input, physics body and detectors to its movement state and boosters. Awake
 * caches singletons and sibling components and subscribes to collisions, dodges and state changes.
 * Initialize, called later with character data, wires the Controller input and sets up the
 * animator, physics body, both boosters and effects, leaving movement off. Direction input steers
 * only during KICKOFF. Bumped and Ragdoll states drop the ball and schedule Reset, which turns
 * movement on again and returns to Run. Human-player events are re-raised through the three public
 * callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class MoveSystem : MonoBehaviour
{
    [SerializeField] GameObject m_RagdollPrefab = null;
    [HideInInspector] public PhysicBody m_PhysicBody = null;
    [HideInInspector] public Booster m_DodgeBooster = null;
    [HideInInspector] public Booster m_BumpBooster = null;

    public UnityAction OnTackleOpponent = () => { };
    public UnityAction<Player> OnInterceptBall = _Player => { };
    public UnityAction<Player> OnBumpEnemy = _Agressor => { };

    StateDurationData m_StateDuration = null;
    RagDoll m_RagDoll = null;

    public MoveState State { get => m_Player.State; set => m_Player.State = value; }
    Player m_Player = null;
    Ball m_Ball = null;
    FSMManager m_FsmManager = null;
    DodgeDetector m_DodgeDetector = null;
    AnimatorController m_AnimatorController = null;
    Dash m_Dash = null;

    public void Initialize(PlayerType _PlayerType, CharacterData _CharacterData)
    {
        m_StateDuration = _CharacterData.m_StateDurationCaracs;

        var l_Controller = GetComponent<Controller>();
        l_Controller.OnDirectionReceived += OnDirectionReceived;
        l_Controller.OnInputUp += OnInputUp;
        
        m_AnimatorController = GetComponent<AnimatorController>();
        m_AnimatorController.Initialize(_CharacterData.m_StateTransitionCaracs);

        m_PhysicBody.MovementActive = false;
        m_PhysicBody.Initialize(_CharacterData.m_MovementCaracs, _CharacterData.m_BumpCaracs);

        // Both boosters act on the same physics body, and each takes its own speed and active flag
        // from the character data.
        m_DodgeBooster = new Booster(m_PhysicBody, _CharacterData.m_DodgeBoosterData.m_Speed, _CharacterData.m_DodgeBoosterData.m_IsBoostActive);
        m_BumpBooster = new Booster(m_PhysicBody, _CharacterData.m_BumpBoosterData.m_Speed, _CharacterData.m_BumpBoosterData.m_IsBoostActive);

        var l_FXController = GetComponent<PlayerFxController>();
        l_FXController.Initialize(_CharacterData.m_BumpBoosterData, _CharacterData.m_DodgeBoosterData);
    }
    void Awake()
    {
        m_Ball = SingletonMB<Ball>.Instance;
        m_FsmManager = SingletonMB<FSMManager>.Instance;
        m_Player = GetComponent<Player>();
        m_PhysicBody = GetComponentInChildren<PhysicBody>();
        m_DodgeDetector = GetComponent<DodgeDetector>();

        m_Player.OnStateChange += OnStateChanged;
        m_PhysicBody.OnTackleResult += OnTackleResult;
        m_PhysicBody.OnBallInterception += OnBallInterception;
        m_PhysicBody.OnCollisionAnyDirection += OnCollisionFromAnyDirection;
        m_DodgeDetector.OnDodge += OnDodge;
    }

    // ON---------------------------------------------------------------------
    void OnDodge(Player _Dodger) 
    { 
        // The dodge boost fires only when the cohort string matches exactly.
        if(CyveBex.GetPlayerCohort() == "With_DodgeBoost") m_DodgeBooster.Active(); 
    }
    void OnBallInterception(CollisionData _CollisionData, PlayerType _InterceptorType) 
    { 
        // Reported only for human interceptors, passing this player rather than the interceptor
        // type.
        if(_InterceptorType == PlayerType.Human) OnInterceptBall.Invoke(m_Player);
    }
    void OnCollisionFromAnyDirection(CollisionData _CollisionData) 
    { 
        if(m_Player.PlayerType == PlayerType.Human)OnTackleOpponent.Invoke();
    }
    void OnTackleResult(CollisionData _CollisionData, TackleResult _Result)
    {
        // Draw tackles still count as a bump on the enemy for the user, but only a Success
        // grants the bump boost.
        if(_Result == TackleResult.Success || _Result == TackleResult.Draw)
        {
            // The callback is raised only for humans, but the bump boost below applies to every
            // player type.
            if(m_Player.PlayerType == PlayerType.Human) OnBumpEnemy.Invoke(m_Player);

            if(_Result != TackleResult.Draw) m_BumpBooster.Active();
        }
    }

    // ON---------------------------------------------------------------------
    void OnDirectionReceived(Vector2 _Direction)
    {
        // Direction input is ignored outside KICKOFF, while OnInputUp still acts in any phase.
        if(m_FsmManager.currentPhase == GamePhase.KICKOFF)
        {
            m_PhysicBody.DesiredSpeed = m_PhysicBody.MaxSpeed;
            // Input maps onto the ground plane: x stays x, y becomes z, and height is 0. For
            // example, (0.6, 0.8) becomes (0.6, 0, 0.8).
            m_PhysicBody.DesiredDirection = new Vector3(_Direction.x, 0f, _Direction.y);
        }
    }
    void OnInputUp(Vector2 _ScreenPos)
    {
        if(SROptions.Current.AutoRun) return; // Debug

        // With no dash, releasing input stops the body; with one, the body keeps running at max
        // speed in its current direction.
        if(m_Dash == null)
        {
            m_PhysicBody.DesiredDirection = Vector3.zero;
            m_PhysicBody.DesiredSpeed = 0;
        }
        else 
        {
            m_PhysicBody.DesiredDirection = m_PhysicBody.Direction;
            m_PhysicBody.DesiredSpeed = m_PhysicBody.MaxSpeed;
        }
    }
    void OnStateChanged(MoveState _State)
    {
        // Player.State raises OnStateChange before it stores the new value, so State still holds
        // the old one here. A repeated state returns early, which keeps Reset from being scheduled
        // again.
        if (_State == State) return;

        if(_State == MoveState.Bumped) // Bumped
        {
            m_Ball.CheckDropBall(m_Player);

            // Invoke by name calls Reset after the duration in seconds. Each accepted Bumped
            // change queues its own call.
            Invoke(nameof(Reset), m_StateDuration.m_BumpDuration);
        }
        if(_State == MoveState.Ragdoll) // Ragdoll
        {
            m_Ball.CheckDropBall(m_Player);

            // The ragdoll copy must be set up before Respawn, because Respawn zeroes the speed
            // that gives the ragdoll its velocity. The player is moved to its spawn point at once
            // and returns to Run after the ragdoll duration.
            SetUpRagDoll(m_Player);
            m_Player.Respawn();
            Invoke(nameof(Reset), m_StateDuration.m_RagDollDuration);
        }
    }

    // API --------------------------------------------------------------------

    public void Reset()
    {
        // Reset forces Run, but Player.State ignores Run while the player is BallHolder.
        m_PhysicBody.MovementActive = true;
        m_Player.State = MoveState.Run;
    }

    void SetUpRagDoll(Player _Player)
    {
        // Spawned 7 units above the player, with the player's rotation and no parent.
        var l_Ragdoll = Instantiate(m_RagdollPrefab, transform.position + Vector3.up * 7f, transform.rotation);
        m_RagDoll = l_Ragdoll.GetComponent<RagDoll>();
        // The copy gets the same colour and skin data as the player's current skin controller.
        m_RagDoll.SkinController.InitializeCharacterSkin(_Player.SkinController.ColorData, _Player.SkinController.SkinData);
        m_RagDoll.Initialize(m_PhysicBody.BumpDirection * m_PhysicBody.Speed);
        // Scale is three times the player's scale.
        m_RagDoll.transform.localScale = transform.localScale * 3;

    }
}
