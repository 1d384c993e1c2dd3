/*
 * Base asset for unlockable items, storing unlock state, progress toward a goal and a new-item
 * flag in PersistentVariable values keyed by m_Key plus a suffix. While those variables are null,
 * the properties read false or 0 and their setters do nothing, and Load creates them. Reaching the
 * goal through Progress unlocks the item, and unlocking sets Novelty and raises the static
 * OnDataUnlocked event. Novelty changes raise OnItemNoveltyChanged, and subclasses override Show
 * to draw their icon.
 */
using UnityEngine;

public class UnlockableData : ScriptableObject
{
    public delegate void OnItemNoveltyChangedEvent();
    /// <summary>
    /// Static, so subscribers hear novelty changes from every unlockable instance.
    /// </summary>
    public static OnItemNoveltyChangedEvent OnItemNoveltyChanged;

    // -------------------------------------------------------

    public delegate void OnDataUnlockedEvent(UnlockableData _Data);
    public static OnDataUnlockedEvent OnDataUnlocked;

    // -------------------------------------------------------

    public enum EUnlockingMethod
    {
        TACKLE,
        JUKE,
        DISTANCE,
        INTERCEPTION,
        BALL_POSSESSION,
        SCORE_TOUCHDOWN,
        WIN,
        PLAYED_GAMES,
        REACH_RANK,
        PLAY_DAYS,
        SCORE_OVERTIME_TOUCHDOWN,
        CURRENCY,
        SUBSCRIPTION
    }
    public enum EUnlockingTimeframe
    {
        LIFETIME,
        ONE_GAME
    }

    // -------------------------------------------------------


    public const string c_UnlockedKeySuffix = "_u";
    public const string c_ProgressKeySuffix = "_p";
    public const string c_NoveltyKeySuffix = "_n";


    public string m_UnlockDescription;
    /// <summary>
    /// Compared with progress in the Progress setter, but ignored for CURRENCY items, which
    /// Progress never unlocks.
    /// </summary>
    public float m_UnlockingGoal;
    public EUnlockingMethod m_UnlockingMethod;
    public EUnlockingTimeframe m_UnlockingTimeframe;
    /// <summary>
    /// Prefix of the three storage keys: with m_Key ball3 they are ball3_u, ball3_p and ball3_n, so
    /// two items with the same key share state.
    /// </summary>
    public string m_Key;
    public bool m_UnlockedByDefault;
    public int m_Order;
    public PersistentVariable<bool> m_Unlocked;
    public PersistentVariable<float> m_UnlockingProgression;
    public PersistentVariable<bool> m_UnlockedNovelty;


    public bool Unlocked
    {
        get
        {
            return m_Unlocked != null ? m_Unlocked.Value : false;
        }
        set
        {
            // Making sure you can't buy it twice.
            if (m_Unlocked != null && m_Unlocked.Value != value)
            {
                m_Unlocked.Value = value;

                // Unlocking marks the item as new and is announced; locking leaves the novelty flag
                // unchanged.
                if(value)
                {
                    Novelty = true;

                    if (OnDataUnlocked != null)
                        OnDataUnlocked(this);
                }
            }
        }
    }

    public float Progress
    {
        get
        {
            return m_UnlockingProgression != null ? m_UnlockingProgression.Value : 0.0f;
        }
        set {

            if (m_UnlockingProgression != null)
            {
                m_UnlockingProgression.Value = value;

                // Reaching or passing the goal unlocks: with goal 5, a progress of 5 unlocks and
                // 4.9 does not. Repeat sets are ignored by Unlocked, so no second event is raised.
                if (m_UnlockingProgression.Value >= m_UnlockingGoal - Mathf.Epsilon && m_UnlockingMethod != EUnlockingMethod.CURRENCY)
                {
                    Unlocked = true;
                }
            }
        }
    }

    public int ID
    {
        get;
        private set;
    }

    /// <summary>
    /// Subclasses copy ID during Load, so an ID set after Load does not reach SkinID or PitchID.
    /// </summary>
    public void SetID(int _ID)
    {
        ID = _ID;
    }

    public void Buy()
    {
        // Non-currency items ignore Buy; they unlock through Progress or Unlock.
        if (m_UnlockingMethod == EUnlockingMethod.CURRENCY)
            Unlocked = true;
    }

    public void Unlock()
    {
        Unlocked = true;
    }

    public void Lock()
    {
        Unlocked = false;
    }

    public bool Novelty
    {
        get
        {
            return m_UnlockedNovelty != null && m_UnlockedNovelty.Value;
        }
        set
        {
            // Equal values are ignored, so the event fires only on a real change.
            if (m_UnlockedNovelty != null && m_UnlockedNovelty.Value != value)
            {
                m_UnlockedNovelty.Value = value;
                
                if (OnItemNoveltyChanged != null)
                    OnItemNoveltyChanged();
            }
        }
    }

    public virtual void Load()
    {
        // The first load creates the flag with m_UnlockedByDefault as its default. Later loads
        // force default-unlocked items open directly on the variable, which raises no event or
        // novelty.
        if (m_Unlocked == null)
        {
            m_Unlocked = new PersistentVariable<bool>(m_Key + c_UnlockedKeySuffix, m_UnlockedByDefault);
        }
        else if (m_UnlockedByDefault)
        {
            m_Unlocked.Value = true;
        }

        if (m_UnlockingProgression == null)
        {
            m_UnlockingProgression = new PersistentVariable<float>(m_Key + c_ProgressKeySuffix, 0.0f);
        }

        if (m_UnlockedNovelty == null)
        {
            m_UnlockedNovelty = new PersistentVariable<bool>(m_Key + c_NoveltyKeySuffix, false);
        }
    }

    public virtual void Show(UnityEngine.UI.Image _Icon)
    {
    }

    /// <summary>
    /// Executes a method from the editor's dropdown context menu.
    /// </summary>
    [ContextMenu("Clear Progress")]
    public void ClearProgress()
    {
        // Goes through Unlocked so listeners hear an unlock; relocking does not clear novelty.
        Unlocked = m_UnlockedByDefault;
        // Resets the variable directly, skipping the goal check in Progress.
        if (m_UnlockingProgression != null)
            m_UnlockingProgression.Value = 0.0f;
    }

    [ContextMenu("Clear ALL DATA !!!!!")]
    public void ClearPlayerPrefs()
    {
        // Deletes every PlayerPrefs key in the game, not only this item's.
        PlayerPrefs.DeleteAll();
    }
}
