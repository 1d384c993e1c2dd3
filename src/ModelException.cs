/*
 * Base component for per-device UI adjustments: m_Model selects one of three device models, and
 * Awake and Apply are empty hooks for subclasses.
 */
using UnityEngine;

public abstract class ModelException : MonoBehaviour
{
    public enum Model
    {
        IPAD,
        IPHONE_6,
        IPHONE_X
    }

    public Model m_Model;

    protected virtual void Awake()
    {
    }

    protected virtual void Apply()
    {
    }
}
