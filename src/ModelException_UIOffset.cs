/*
 * When Apply runs, moves the object's RectTransform by m_Offset in world space; x and y shift and
 * z stays.
 */
using UnityEngine;

public class ModelException_UIOffset : ModelException
{
    public Vector2 m_Offset;

    protected override void Apply()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.position += (Vector3)m_Offset;
    }
}
