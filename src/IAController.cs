/*
 * Input source for AI players. Each poll asks the active behaviour which BState fits the current
 * ball ownership, switches the FSM to that instance and takes its direction. It then pushes the
 * direction back from the pitch edges and passes it on through OnDirectionReceived. Initialize
 * must run after Awake and before polling, since the behaviours other than StandBy are null until
 * then.
 */
using UnityEngine;

public class IAController : Controller
{
    [SerializeField]  BehaviourData m_BehaviourData;
    [SerializeField] BehaviourCaracsData m_CaracsData;

    //References
    Player m_Player;
    Ball m_Ball;
    private BehaviourStateFSM m_BehaviourFSM;

    //Behaviour debbuger
    [SerializeField] private string m_CurrentBehaviour;

    private void Awake()
    {
        m_BehaviourFSM = new BehaviourStateFSM();
        m_BehaviourFSM.OnStateChanged += OnBehaviourStateChange;
        m_Player = GetComponent<Player>();
        m_Ball = Ball.Instance;
    }

    private void OnBehaviourStateChange(BehaviourState _BehaviourState)
    {
        // Copies the active behaviour's name into the serialized debug field.
        m_CurrentBehaviour = _BehaviourState.ToString();
    }

    public void Initialize(BehaviourCaracsData _CaracsData, BehaviourData _BehaviourData)
    {
        m_BehaviourData = _BehaviourData;
        m_CaracsData = _CaracsData;
        m_BehaviourFSM.Initialize(m_Player, m_CaracsData);
    }

    protected override void GetInputDirection()
    {
        // The choice uses only the arguments and the behaviour data, so any current instance can
        // answer.
        BState _BState = m_BehaviourFSM.State.DefineBehaviourState(m_Player.Team, m_Ball.Team, m_Ball.IsBallHolder(m_Player), m_BehaviourData);
        m_BehaviourFSM.State = m_BehaviourFSM.States[_BState];

        Vector2 _Direction = m_BehaviourFSM.State.DefineDirection();
        ClampDirectionInPitch(ref _Direction);

        OnDirectionReceived(_Direction);
    }

    private void ClampDirectionInPitch(ref Vector2 _Direction)
    {
        // Keeps a 15-unit margin: with m_PitchSizeX 100, a player at x 86 with dir.x 0 gives 86 >
        // 85, so x becomes -1 (full inward).
        if (m_Player.transform.position.x + _Direction.x > m_Ball.m_PitchSizeX - 15)
        {
            _Direction.x = -1;
        }

        if (m_Player.transform.position.x + _Direction.x < -m_Ball.m_PitchSizeX + 15)
        {
            _Direction.x = 1f;
        }

        if (m_Player.transform.position.z + _Direction.y > m_Ball.m_PitchSizeZ - 15)
        {
            _Direction.y = -1;
        }

        if (m_Player.transform.position.z + _Direction.y < -m_Ball.m_PitchSizeZ + 15)
        {
            _Direction.y = 1f;
        }
    }
}
