using UnityEngine;

/// <summary>
/// Picks the data of the spawned players: the user and the team leaders share one character, the
/// computer players draw a character and a behaviour from their team's lists.
/// </summary>
public class TeamRandomizer : MonoBehaviour
{
    [SerializeField] private CharacterData m_LeaderCharacter = null;
    [SerializeField] private CharacterData[] m_TeamACharacters = null;
    [SerializeField] private CharacterData[] m_TeamBCharacters = null;
    [SerializeField] private BehaviourData[] m_TeamABehaviours = null;
    [SerializeField] private BehaviourData[] m_TeamBBehaviours = null;

    public CharacterData DefineCharacterData(Team _Team, PlayerType _PlayerType)
    {
        if (_PlayerType != PlayerType.IA) { return m_LeaderCharacter; }
        return Pick(_Team == Team.A ? m_TeamACharacters : m_TeamBCharacters);
    }

    public BehaviourData DefineIABehaviour(Team _Team)
    {
        return Pick(_Team == Team.A ? m_TeamABehaviours : m_TeamBBehaviours);
    }

    private static T Pick<T>(T[] _Items)
    {
        return _Items[Random.Range(0, _Items.Length)];
    }
}
