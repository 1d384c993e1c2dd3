/*
 * Shows one labelled statistic and prints negative values as a dash.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatItem : MonoBehaviour
{
    [SerializeField]
    private Text m_StatName;
    [SerializeField]
    private Text m_Value;

    public string Name
    {
        get
        {
            return m_StatName.text;
        }
        set
        {
            m_StatName.text = value;
        }
    }

    public void SetValue(float _Value)
    {
        // Floats show one decimal, so 2.46 shows as "2.5" and -1 shows as "-".
        m_Value.text = (IsStatValid(_Value)) ? _Value.ToString("F1") : "-";
    }
    public void SetValue(int _Value)
    {
        // The int is widened to float for the check, so 0 is printed and -1 becomes "-".
        m_Value.text = (IsStatValid(_Value)) ? _Value.ToString() : "-";
    }

    bool IsStatValid(float _Value)
    {
        return _Value >= 0;
    }
}
