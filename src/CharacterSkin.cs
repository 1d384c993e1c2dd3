/*
 * Wraps one instantiated skin model and switches it between physics and animation. Initialize must
 * run first: it caches the renderer, animator, box collider and rigidbody found in the children,
 * plus a rest position. After that, SetMaterial puts the team material into one renderer slot,
 * SetSkinTo switches between ragdoll physics and three animated modes, and PlayAnimation drives
 * the animator. OnAnimatorReady is raised only through OnAnimatorInitialized, which other code
 * calls. Before Initialize the renderer is null, so the Material setter returns at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterSkin : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty lambda, so Invoke needs no null check when nothing has subscribed.
    /// </summary>
    public UnityAction OnAnimatorReady = () => { };
    PlayerSkinData m_SkinData = null;
    Vector3 m_InitialPosition = Vector3.zero;
    BoxCollider m_Collider = default;
    Rigidbody m_Rigidbody = default;
    Animator m_Animator = null;
    private SkinnedMeshRenderer m_MeshRenderer = null;
    /// <summary>
    /// Write-only and replaces only the slot at m_MaterialIndex. The array is read, edited and
    /// assigned back, because editing the array that Renderer.materials returns does not change the
    /// renderer. When the skin data locks the material, m_Material also keeps its old value.
    /// </summary>
    private Material Material
    {
        set
        {
            if (m_MeshRenderer == null) return;
            if (m_SkinData.m_IsMaterialLocked) return;

            m_Material = value;
            var materials = m_MeshRenderer.materials;
            materials[m_MaterialIndex] = value;
            m_MeshRenderer.materials = materials;
        }
    }
    Material m_Material = null;
    /// <summary>
    /// Must be a valid index into the renderer's materials array, or the setter throws.
    /// </summary>
    public int m_MaterialIndex = default;


    // API---------------------------------------------------------------------
    public void Initialize(Vector3 _InitPos, PlayerSkinData _SkinData)
    {
        m_SkinData = _SkinData;
        // The true argument includes inactive children, and each lookup takes the first match in
        // hierarchy order.
        m_MeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>(true);
        m_Animator = GetComponentInChildren<Animator>(true);
        m_Collider = GetComponentInChildren<BoxCollider>(true);
        m_Rigidbody = GetComponentInChildren<Rigidbody>(true);
        // Every non-ragdoll SetSkinTo mode puts this value back as localPosition.
        m_InitialPosition = _InitPos;
    }

    public void SetMaterial(TeamColorData _ColorData)
    {
        Material = _ColorData.m_TeamMat;        
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void OnAnimatorInitialized()
    {
        OnAnimatorReady.Invoke();
    }
    /// <summary>
    /// Every mode except RagDoll resets localPosition, makes the root rigidbody kinematic, disables
    /// the collider and enables the animator. Those modes differ only in update and culling mode:
    /// Shop and Celebration use unscaled time, so they keep animating while timeScale is 0. A value
    /// outside the four cases changes nothing.
    /// </summary>
    public void SetSkinTo(CharacterSkinType _SkinType)
    {
        switch(_SkinType)
        {
            case CharacterSkinType.RagDoll:
                ActiveRagDoll(true);
                // m_Rigidbody was found including inactive objects, while ActiveRagDoll reaches
                // only active ones, so it is set again explicitly.
                m_Collider.enabled = true;
                m_Rigidbody.isKinematic = false;
                // With the animator off, it no longer overwrites the bone transforms that physics
                // moves.
                m_Animator.enabled = false;
                break;
            case CharacterSkinType.Shop:
                ActiveRagDoll(false);
                transform.localPosition = m_InitialPosition;
                m_Collider.enabled = false;
                m_Rigidbody.isKinematic = true;
                m_Animator.enabled = true;
                m_Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                m_Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                break;
            case CharacterSkinType.InGame:
                ActiveRagDoll(false);
                transform.localPosition = m_InitialPosition;
                m_Collider.enabled = false;
                m_Rigidbody.isKinematic = true;
                m_Animator.enabled = true;
                m_Animator.updateMode = AnimatorUpdateMode.Normal;
                m_Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                break;
            case CharacterSkinType.Celebration:
                ActiveRagDoll(false);
                transform.localPosition = m_InitialPosition;
                m_Collider.enabled = false;
                m_Rigidbody.isKinematic = true;
                m_Animator.enabled = true;
                m_Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                m_Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                break;
        }
    }

    /// <summary>
    /// Speed stays on the animator after the call, so a later call without a speed sets it back to
    /// 1.
    /// </summary>
    public void PlayAnimation(string _Animation, float _AnimationSpeed = 1f)
    {
        if (m_Animator == null)
        {
            return;
        }
        m_Animator.speed = _AnimationSpeed;
        m_Animator.Play(_Animation);
    }

    // INTERNAL ----------------------------------------------------------------
    void ActiveRagDoll(bool _IsActive)
    {
        // Without the includeInactive flag, rigidbodies on inactive children are left as they are.
        var l_Rigidbodies = GetComponentsInChildren<Rigidbody>();

        foreach (var l_Rb in l_Rigidbodies)
        {
            l_Rb.isKinematic = !_IsActive;
        }
    }
}
