using UnityEngine;

public enum MatchmakingType
{
    Rank,
    Skill,
}

public enum DifficultyVersion
{
    V1Easy,
    V1Medium,
    V2Medium,
}

/// <summary>
/// Builds the opponent team. A difficulty from 0 to 1 places its players' movement and reaction
/// times between the min and max data (Carac.Value): higher with the user's rank or skill level,
/// lower for an easier version and for a higher wanted win rate.
/// </summary>
[RequireComponent(typeof(TeamRandomizer))]
public class TeamGenerator : MonoBehaviour
{
    private const int c_MaxSkillLevel = 4;
    /// <summary>
    /// Difficulty of each DifficultyVersion, in its order, before level and win rate.
    /// </summary>
    private static readonly float[] s_VersionDifficulty = { 0.1f, 0.3f, 0.35f };

    [Header("Lowest values")]
    [SerializeField] private CharacterData m_MinCharacter = null;
    [SerializeField] private BehaviourCaracsData m_MinBehaviour = null;
    [Header("Highest values")]
    [SerializeField] private CharacterData m_MaxCharacter = null;
    [SerializeField] private BehaviourCaracsData m_MaxBehaviour = null;

    private float m_Difficulty;

    /// <summary>
    /// The level (0 to 1) is the user's rank among the ranks, or the skill level out of 4. It adds up
    /// to 0.5 to the version's difficulty; each win rate point above 50 takes 0.005 off and each
    /// point below adds it. _IsRandom spreads the result by up to 0.1 either way.
    /// </summary>
    public TeamData Matchmaking(MatchmakingType _Type, bool _IsRandom, DifficultyVersion _Version, int _WinRate)
    {
        float l_Level;
        if (_Type == MatchmakingType.Rank)
        {
            RankingManager l_Ranking = SingletonMB<RankingManager>.Instance;
            l_Level = l_Ranking.CurrentRank().Rank / (float)(l_Ranking.m_RankData.m_Ranks.Length - 1);
        }
        else
        {
            l_Level = SingletonMB<UserSkillTracker>.Instance.SkillLevel / (float)c_MaxSkillLevel;
        }

        m_Difficulty = s_VersionDifficulty[(int)_Version] + Mathf.Clamp01(l_Level) * 0.5f + (50 - _WinRate) * 0.005f;
        if (_IsRandom) { m_Difficulty += Random.Range(-0.1f, 0.1f); }
        m_Difficulty = Mathf.Clamp01(m_Difficulty);

        CharacterData l_Character = CreateCharacter();
        BehaviourCaracsData l_Behaviour = CreateBehaviour();
        TeamRandomizer l_Randomizer = GetComponent<TeamRandomizer>();

        TeamData l_Team = new TeamData();
        l_Team.m_TeamName = _Type + " " + _Version + " " + m_Difficulty.ToString("0.00");
        l_Team.Players = new PlayerData[GetComponent<PlayerManager>().m_NbPlayerB];
        for (int i = 0; i < l_Team.Players.Length; i++)
        {
            l_Team.Players[i] = new PlayerData { m_MoveCaracs = l_Character, m_BehaviourCaracs = l_Behaviour, m_Behaviour = l_Randomizer.DefineIABehaviour(Team.B) };
        }
        return l_Team;
    }

    /// <summary>
    /// Speeds, accelerations and turn rates scale; bumps, durations and boosters are the min data's.
    /// </summary>
    private CharacterData CreateCharacter()
    {
        MovementCaracData l_Min = m_MinCharacter.m_MovementCaracs;
        MovementCaracData l_Max = m_MaxCharacter.m_MovementCaracs;

        CharacterData l_Character = ScriptableObject.CreateInstance<CharacterData>();
        l_Character.m_BumpCaracs = m_MinCharacter.m_BumpCaracs;
        l_Character.m_StateDurationCaracs = m_MinCharacter.m_StateDurationCaracs;
        l_Character.m_StateTransitionCaracs = m_MinCharacter.m_StateTransitionCaracs;
        l_Character.m_DodgeBoosterData = m_MinCharacter.m_DodgeBoosterData;
        l_Character.m_BumpBoosterData = m_MinCharacter.m_BumpBoosterData;
        l_Character.m_MovementCaracs = new MovementCaracData
        {
            m_MaxSpeed = Scale(l_Min.m_MaxSpeed, l_Max.m_MaxSpeed, true),
            m_Acceleration = Scale(l_Min.m_Acceleration, l_Max.m_Acceleration, true),
            m_Deceleration = Scale(l_Min.m_Deceleration, l_Max.m_Deceleration, true),
            m_AngularSpeedMin = Scale(l_Min.m_AngularSpeedMin, l_Max.m_AngularSpeedMin, true),
            m_AngularSpeedMax = Scale(l_Min.m_AngularSpeedMax, l_Max.m_AngularSpeedMax, true),
            m_MaxSpeedWithBall = Scale(l_Min.m_MaxSpeedWithBall, l_Max.m_MaxSpeedWithBall, true),
            m_AccelerationWithBall = Scale(l_Min.m_AccelerationWithBall, l_Max.m_AccelerationWithBall, true),
            m_AngularSpeedWithBall = Scale(l_Min.m_AngularSpeedWithBall, l_Max.m_AngularSpeedWithBall, true),
        };
        return l_Character;
    }

    /// <summary>
    /// Reaction times shorten and the dodge detection widens; the rest is the min data's.
    /// </summary>
    private BehaviourCaracsData CreateBehaviour()
    {
        BehaviourCaracsData l_Min = m_MinBehaviour;
        BehaviourCaracsData l_Max = m_MaxBehaviour;

        BehaviourCaracsData l_Behaviour = ScriptableObject.CreateInstance<BehaviourCaracsData>();
        l_Behaviour.m_PredictRushBallHolder = l_Min.m_PredictRushBallHolder;
        l_Behaviour.m_StraightToBall = new StraightToBallCarac { m_ReactionTime = Scale(l_Min.m_StraightToBall.m_ReactionTime, l_Max.m_StraightToBall.m_ReactionTime, false) };
        l_Behaviour.m_BumpNearestToBall = new BumpNearestToBallCaracs { m_ReactionTime = Scale(l_Min.m_BumpNearestToBall.m_ReactionTime, l_Max.m_BumpNearestToBall.m_ReactionTime, false) };
        l_Behaviour.m_DodgeNearestToSelf = new DodgeNearestToSelfCaracs
        {
            m_ReactionTime = Scale(l_Min.m_DodgeNearestToSelf.m_ReactionTime, l_Max.m_DodgeNearestToSelf.m_ReactionTime, false),
            m_DetectionDistance = Scale(l_Min.m_DodgeNearestToSelf.m_DetectionDistance, l_Max.m_DodgeNearestToSelf.m_DetectionDistance, true),
        };
        l_Behaviour.m_DefendTouchDown = new DefendTouchDownCarac
        {
            m_ReactionTime = Scale(l_Min.m_DefendTouchDown.m_ReactionTime, l_Max.m_DefendTouchDown.m_ReactionTime, false),
            m_BallOffSetMin = l_Min.m_DefendTouchDown.m_BallOffSetMin,
            m_BallOffSetMax = l_Min.m_DefendTouchDown.m_BallOffSetMax,
            m_TouchDownOffsetMin = l_Min.m_DefendTouchDown.m_TouchDownOffsetMin,
            m_TouchDownOffsetMax = l_Min.m_DefendTouchDown.m_TouchDownOffsetMax,
        };
        return l_Behaviour;
    }

    private float Scale(float _Min, float _Max, bool _IsHighValueStrong)
    {
        return new Carac(_Min, _Max, (_Min + _Max) * 0.5f, 0f, _IsHighValueStrong).Value(m_Difficulty);
    }
}
