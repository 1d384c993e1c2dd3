/*
 * Wraps PlayerPrefs in two generic calls that pick the PlayerPrefs method from the type parameter
 * or the value: int and bool go through the int store, float through the float store, and
 * everything else through the string store.
 */
using UnityEngine;

/// <summary>
/// Keeps each value under its own PlayerPrefs key; a bool is stored as 1 or 0.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    public T Get<T>(string _Key, T _DefaultValue)
    {
        if (!PlayerPrefs.HasKey(_Key))
            return _DefaultValue;

        object value;
        if (typeof(T) == typeof(int))
            value = PlayerPrefs.GetInt(_Key);
        else if (typeof(T) == typeof(float))
            value = PlayerPrefs.GetFloat(_Key);
        else if (typeof(T) == typeof(bool))
            value = PlayerPrefs.GetInt(_Key) != 0;
        else
            value = PlayerPrefs.GetString(_Key);

        // Any other T reads a string, so this cast throws InvalidCastException unless T is string
        // or object.
        return (T)value;
    }

    public void Set<T>(string _Key, T _Value)
    {
        switch ((object)_Value)
        {
            case int intValue:
                PlayerPrefs.SetInt(_Key, intValue);
                break;
            case float floatValue:
                PlayerPrefs.SetFloat(_Key, floatValue);
                break;
            case bool boolValue:
                PlayerPrefs.SetInt(_Key, boolValue ? 1 : 0);
                break;
            default:
                // A value of any other type fails this cast with InvalidCastException.
                PlayerPrefs.SetString(_Key, (string)(object)_Value);
                break;
        }
    }
}
