/*
 * Collects each team's Spawner components from its parent in Awake; PlayerManager picks a player's
 * spawn point by index into this array.
 */
using UnityEngine;

public class TeamSpawnManager : SingletonMB<TeamSpawnManager>
{
    [SerializeField] private GameObject m_TeamASpawners = null;
    [SerializeField] private GameObject m_TeamBSpawners = null;
    private Spawner[] m_TeamASpawns;
    private Spawner[] m_TeamBSpawns;

    private void Awake()
    {
        // Order follows the hierarchy under each parent.
        m_TeamASpawns = m_TeamASpawners.GetComponentsInChildren<Spawner>();
        m_TeamBSpawns = m_TeamBSpawners.GetComponentsInChildren<Spawner>();
    }

    public Spawner[] Spawns(Team _Team)
    {
        return _Team == Team.A ? m_TeamASpawns : m_TeamBSpawns;
    }
}
