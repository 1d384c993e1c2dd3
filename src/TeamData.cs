/// <summary>
/// A team's players, one PlayerData each in spawn order: premade, or built by TeamGenerator.
/// </summary>
[System.Serializable]
public class TeamData
{
    public string m_TeamName;
    public PlayerData[] Players;
}

[System.Serializable]
public class PlayerData
{
    public CharacterData m_MoveCaracs;
    public BehaviourCaracsData m_BehaviourCaracs;
    public BehaviourData m_Behaviour;
}
