/*
 * One ball skin that shows itself only while its ID matches the equipped skin, and switches its
 * trail when the ball raises its trail event. Init must run before either event fires. It stores
 * the ID (a negative argument keeps the current one), subscribes to both events and finds the
 * child TrailRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(10)]
public class BallSkin : MonoBehaviour
{
    public int SkinID { get; set; }
    private TrailRenderer m_TrailRenderer;
    private Ball m_Ball;
    private InventoryManager m_InventoryManager;

    public void Init(int _ID = -1)
    {
        if (_ID >= 0)
        {
            SkinID = _ID;
        }

        m_InventoryManager = SingletonMB<InventoryManager>.Instance;
        m_InventoryManager.OnBallSkinChanged += OnBallSkinChanged;

        m_TrailRenderer = GetComponentInChildren<TrailRenderer>();
        m_Ball = SingletonMB<Ball>.Instance;
        m_Ball.OnTrailEnable += ActivateTrail;
    }

    private void OnDestroy()
    {
        m_InventoryManager.OnBallSkinChanged -= OnBallSkinChanged;
        m_Ball.OnTrailEnable -= ActivateTrail;
    }

    private void OnBallSkinChanged(BallSkinData _Data)
    {
        gameObject.SetActive(_Data.SkinID == SkinID);
    }

    public void ActivateTrail(bool _IsActive)
    {
        // Clearing drops the recorded trail points, so a later re-enable starts a fresh trail.
        if (!_IsActive)
            m_TrailRenderer.Clear();

        m_TrailRenderer.enabled = _IsActive;
    }
}
