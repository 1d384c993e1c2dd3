using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spatial look-up of the mapped objects (the players): a grid of square ground cells, each listing
/// the objects last mapped into it. Player-to-player contact is found here, not by the engine.
/// </summary>
public class MapManager : SingletonMB<MapManager>
{
    /// <summary>
    /// Side of a cell in units. Searches reach one cell further than the radius, since an object's
    /// cell is refreshed only after it moves.
    /// </summary>
    private const float c_CellSize = 10f;

    private Dictionary<(int, int), List<MappedObject>> m_Cells = new Dictionary<(int, int), List<MappedObject>>();
    private Dictionary<MappedObject, (int, int)> m_ObjectCells = new Dictionary<MappedObject, (int, int)>();
    private List<GameObject> m_Buffer = new List<GameObject>();

    public void Register(MappedObject _Object)
    {
        (int, int) l_Cell = CellOf(_Object.transform.position);
        if (!m_Cells.TryGetValue(l_Cell, out List<MappedObject> l_Objects))
        {
            l_Objects = new List<MappedObject>();
            m_Cells[l_Cell] = l_Objects;
        }
        l_Objects.Add(_Object);
        m_ObjectCells[_Object] = l_Cell;
    }

    public void UpdateEntity(MappedObject _Object)
    {
        if (m_ObjectCells.TryGetValue(_Object, out (int, int) l_Cell) && l_Cell == CellOf(_Object.transform.position)) { return; }

        Unregister(_Object);
        Register(_Object);
    }

    public void Unregister(MappedObject _Object)
    {
        if (!m_ObjectCells.TryGetValue(_Object, out (int, int) l_Cell)) { return; }

        m_Cells[l_Cell].Remove(_Object);
        m_ObjectCells.Remove(_Object);
    }

    public bool IsEntityPresent(GameObject _Self, Vector3 _Position, float _SqrDistance, int _LayerMask)
    {
        FindEntities(_Self, _Position, _SqrDistance, ref m_Buffer, _LayerMask);
        return m_Buffer.Count > 0;
    }

    /// <summary>
    /// Fills _Result with the mapped objects on _LayerMask (-1: all layers) whose squared distance
    /// to _Position is at most _SqrDistance, nearest first, leaving out _Self.
    /// </summary>
    public void FindEntities(GameObject _Self, Vector3 _Position, float _SqrDistance, ref List<GameObject> _Result, int _LayerMask)
    {
        _Result.Clear();

        int l_Reach = Mathf.CeilToInt(Mathf.Sqrt(_SqrDistance) / c_CellSize) + 1;
        (int x, int z) l_Center = CellOf(_Position);

        for (int x = l_Center.x - l_Reach; x <= l_Center.x + l_Reach; x++)
        {
            for (int z = l_Center.z - l_Reach; z <= l_Center.z + l_Reach; z++)
            {
                if (!m_Cells.TryGetValue((x, z), out List<MappedObject> l_Objects)) { continue; }

                foreach (MappedObject obj in l_Objects)
                {
                    GameObject l_GameObject = obj.gameObject;
                    if (l_GameObject == _Self || (_LayerMask & (1 << l_GameObject.layer)) == 0) { continue; }
                    if ((obj.transform.position - _Position).sqrMagnitude > _SqrDistance) { continue; }

                    _Result.Add(l_GameObject);
                }
            }
        }

        _Result.Sort((a, b) => (a.transform.position - _Position).sqrMagnitude.CompareTo((b.transform.position - _Position).sqrMagnitude));
    }

    private (int, int) CellOf(Vector3 _Position)
    {
        return (Mathf.FloorToInt(_Position.x / c_CellSize), Mathf.FloorToInt(_Position.z / c_CellSize));
    }
}
