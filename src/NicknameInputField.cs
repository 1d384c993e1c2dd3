/*
 * Keeps the player's nickname in a static PersistentVariable shared by every instance and mirrors
 * it in the attached InputField. Awake reads the nickname into the field, which creates the
 * variable on the first read with "You" as the default. Each edit writes the value back, and an
 * empty edit stores the default instead.
 */
using UnityEngine;

using UI = UnityEngine.UI;

[RequireComponent(typeof(UI.InputField))]
public class NicknameInputField : MonoBehaviour
{
    private const string c_DefaultNickname = "You";
    private const string c_NicknamePlayerPrefKey = "nickname";

    public static PersistentVariable<string> s_PersistentNickname;

    private UI.InputField m_InputField;

    public string Nickname
    {
        get
        {
            if (s_PersistentNickname == null)
                s_PersistentNickname = new PersistentVariable<string>(c_NicknamePlayerPrefKey, c_DefaultNickname);

            return s_PersistentNickname.Value;
        }

        set
        {
            s_PersistentNickname.Value = value;
        }
    }

    private void Awake()
    {
        m_InputField = GetComponent<UI.InputField>();
        m_InputField.text = Nickname;

    }

    public void OnValueChanged(string _Value)
    {
        if (string.IsNullOrEmpty(_Value))
            _Value = c_DefaultNickname;

        Nickname = _Value;
    }

}
