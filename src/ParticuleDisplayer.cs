/*
 * Shows and plays a particle system while the sibling PhysicBody's movement is inactive, and hides
 * and pauses it while movement is active. On each change the particle object is also snapped back
 * to this object's origin.
 */
using UnityEngine;

public class ParticuleDisplayer : MonoBehaviour
{
    [SerializeField] private ParticleSystem m_Particule = null;
    
    private void Awake()
    {
        PhysicBody physicBody                           = GetComponent<PhysicBody>();
        physicBody.OnMovementActiveChange               += OnMovementActive;
    }

    private void OnMovementActive(bool _IsActive)
    {
        DisplayParticule(!_IsActive);
    }

    public void DisplayParticule(bool _IsDisplayed)
    {
        m_Particule.gameObject.SetActive(_IsDisplayed);
        m_Particule.gameObject.transform.localPosition = Vector3.zero;

        if (_IsDisplayed)
            m_Particule.Play();
        else
            m_Particule.Pause();
    }
}
