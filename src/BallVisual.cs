/*
 * Spawns ball skin prefabs as children of this object. Awake creates the skin that is equipped,
 * and each later skin change creates the new skin if its ID has not been spawned yet. Spawned
 * skins are never destroyed here; each BallSkin shows or hides itself on the same event.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallVisual : MonoBehaviour
{
    private InventoryManager m_InventoryManager     = null;
    private int m_CurrentID                         = 0;
    private List<int> m_SpawnedIDs                  = null;

    private void Awake()
    {
        m_InventoryManager                          = SingletonMB<InventoryManager>.Instance;
        m_InventoryManager.OnBallSkinChanged        += OnBallSkinChanged;
        m_CurrentID                                 = m_InventoryManager.GetEquippedID(ShopView.EShopCategory.BALL);
        m_SpawnedIDs                                = new List<int>();

        SetID                                       (m_CurrentID);
    }

    private void OnDestroy()
    {
        m_InventoryManager.OnBallSkinChanged        -= OnBallSkinChanged;
    }

    private void OnBallSkinChanged(BallSkinData _Data)
    {
        SetID(_Data);
    }

    private void SetID(int _ID)
    {
        SetID(m_InventoryManager.GetBallSkin(_ID));
    }

    private void SetID(BallSkinData _Data)
    {
        // One instance is kept per ID, so switching back to an earlier skin reuses it instead of
        // instantiating again.
        if (!m_SpawnedIDs.Contains(_Data.ID))
        {
            BallSkin newBallSkin    = Instantiate(_Data.m_BallSkinPrefab, transform, false);
            newBallSkin.Init(_Data.ID);
            m_SpawnedIDs.Add(_Data.ID);
        }
    }
}
