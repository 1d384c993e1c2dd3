using UnityEngine;

/// <summary>
/// Part of a view, shown and hidden by activating its own object; it must be active at load so
/// that its Awake runs before the first Show.
/// </summary>
public class SubView : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetVisible(bool _Visible)
    {
        if (_Visible)
            Show();
        else
            Hide();
    }
}
