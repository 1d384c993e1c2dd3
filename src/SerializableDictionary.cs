/*
 * Makes a Dictionary that Unity can serialize: before serialization its pairs are copied into two
 * parallel lists, and after deserialization it is rebuilt from them. The lists stay index-aligned,
 * so m_Keys[i] belongs with m_Values[i].
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    List<TKey> m_Keys = new List<TKey>();

    [SerializeField]
    List<TValue> m_Values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        m_Keys.Clear();
        m_Values.Clear();

        foreach (KeyValuePair<TKey, TValue> item in this)
        {
            m_Keys.Add(item.Key);
            m_Values.Add(item.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        Clear();

        // A count mismatch throws after Clear, which leaves the dictionary empty. A duplicate key
        // in m_Keys also makes Add throw partway through the rebuild.
        if (m_Keys.Count != m_Values.Count)
            throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", m_Keys.Count, m_Values.Count));

        for (int i = 0; i < m_Keys.Count; i++)
            Add(m_Keys[i], m_Values[i]);
    }
}
