/*
 * Wraps one SaveManager entry under a key: the value is loaded on the first read and written
 * through on every set. The SaveManager singleton is fetched once and shared by every instance
 * with the same T.
 */
using UnityEngine;

public class PersistentVariable<T>
{
    private bool m_Init;
    private T m_Value;
    private string m_Key;
    private T m_DefaultValue;

    protected static SaveManager s_SaveManager;

    public PersistentVariable(string _PlayerPrefKey, T _DefaultValue = default(T))
    {
        if (s_SaveManager == null)
            s_SaveManager = Singleton<SaveManager>.Instance;

        m_Init = false;
        m_Key = _PlayerPrefKey;
        m_DefaultValue = _DefaultValue;
    }

    public T Value
    {
        get
        {
            // m_Init keeps later reads from going back to SaveManager, so one instance reads its
            // key only once unless it is set.
            if (!m_Init)
            {
                m_Value = s_SaveManager.Get<T>(m_Key, m_DefaultValue);
                m_Init = true;
            }

            return m_Value;
        }

        set
        {
            m_Value = value;
            s_SaveManager.Set(m_Key, m_Value);
        }
    }

}
