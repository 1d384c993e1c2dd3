/*
 * Represents one player on the map. It registers with the map in Start, calls UpdateMap after
 * moving more than one unit from m_LastPosition, and unregisters on destroy. The State setter is
 * the hub that other components follow through OnStateChange. Respawn teleports the player to its
 * spawn point with zero speed.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player : MappedObject
{
    /// <summary>
    /// Compared with a squared distance, so 1 means a move of more than 1 unit.
    /// </summary>
    private const float c_SqrMapOffset = 1f;
    [SerializeField] Team   m_Team;
    [SerializeField] PlayerType m_PlayerType;
    public bool IsLeader { get; set; } = false;
    public UnityAction<MoveState> OnStateChange = _State => { };
    [SerializeField] MoveState m_State = MoveState.Idle;
    public MoveState State
    {
        get => m_State;
        set 
        {
            // A BallHolder cannot be switched to Run or Sprint; such a change is dropped without
            // notifying listeners.
            if(m_State == MoveState.BallHolder &&
                (value == MoveState.Run || value == MoveState.Sprint)) return;
            // Every other value, including the current one, is broadcast before it is stored, so
            // listeners still read the old state through State.
            OnStateChange.Invoke(value);
            if( m_State == value) return;
            m_State = value;
        }
    }
    public Team Team { get => m_Team; set => m_Team = value; }
    public PlayerType PlayerType { get => m_PlayerType; set => m_PlayerType = value; }
    [HideInInspector] public PlayerLabel m_Label = null;
    [HideInInspector] public Transform m_SpawnPosition = null;
    [HideInInspector] public Transform m_BallPosition = null;
    public CharacterSkinController SkinController{ get => m_SkinController; set => m_SkinController = value; }

    [HideInInspector] public MoveSystem m_MoveSystem = null;
    [HideInInspector] public StatsRecorder m_StatsRecorder = null;

    CharacterSkinController m_SkinController = null;
    Vector3 m_LastPosition = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
        
        m_SkinController = GetComponentInChildren<CharacterSkinController>();
        // Cached transform used by Update, Respawn and both distance helpers.
        m_Transform = transform;
        m_MoveSystem = GetComponent<MoveSystem>();
        m_Label = GetComponentInChildren<PlayerLabel>(true);
    }

    void Start()
    {
        RegisterMap();
        UpdateMap();
    }

    void Update()
    {
        if((m_Transform.position - m_LastPosition).sqrMagnitude > c_SqrMapOffset)
        {
            UpdateMap();
        }
    }
    private void OnDestroy()
    {
        UnregisterMap();
    }

    // API---------------------------------------------------------------
    public void Respawn()
    {
        // Zeroes speed and teleports the player; MoveSystem reads the bump speed before it calls
        // this.
        m_MoveSystem.m_PhysicBody.Speed = 0;
        m_Transform.position = m_SpawnPosition.position;
    }
    /// <summary>
    /// Both overloads return the squared distance, so compare them with squared thresholds.
    /// </summary>
    public float SqrDistanceFrom(Transform _Target) => Vector3.SqrMagnitude(_Target.transform.position - m_Transform.position);
    public float SqrDistanceFrom(Vector3 _TargetPosition) => Vector3.SqrMagnitude(_TargetPosition - m_Transform.position);
}
