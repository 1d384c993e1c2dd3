using UnityEngine;

/// <summary>
/// An object that MapManager can find. The subclass registers it, refreshes its place after a move
/// and unregisters it.
/// </summary>
public class MappedObject : MonoBehaviour
{
    protected Transform m_Transform;
    private MapManager m_MapManager;

    protected virtual void Awake()
    {
        m_Transform = transform;
        m_MapManager = SingletonMB<MapManager>.Instance;
    }

    protected void RegisterMap()
    {
        m_MapManager.Register(this);
    }

    protected void UpdateMap()
    {
        m_MapManager.UpdateEntity(this);
    }

    protected void UnregisterMap()
    {
        // The map may be destroyed first when the scene unloads.
        if (m_MapManager) { m_MapManager.Unregister(this); }
    }
}
