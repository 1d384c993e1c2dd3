/*
 * Drives a spawned ragdoll: Initialize throws its child rigidbody upward and along a direction,
 * then hides it 2.5 seconds later. Game phase events hide it at the end of a match and destroy it
 * at kickoff.
 */
using UnityEngine;

public class RagDoll : MonoBehaviour
{
	private Rigidbody m_Rigidbody;
	private FSMManager m_FsmManager;
	private CharacterSkinController m_SkinController;

	private void Awake()
	{
		m_FsmManager = SingletonMB<FSMManager>.Instance;
		m_SkinController = GetComponent<CharacterSkinController>();

		// Removed in OnDestroy, so the FSM does not keep calling a destroyed object.
		m_FsmManager.onGamePhaseChanged += GamePhaseChanged;
	}

	private void OnDestroy()
	{
		m_FsmManager.onGamePhaseChanged -= GamePhaseChanged;
	}

	private void GamePhaseChanged(GamePhase _Gamephase)
	{
		if(_Gamephase == GamePhase.SUCCESS || _Gamephase == GamePhase.FAILURE)
		{
			if(gameObject)
			{
				gameObject.SetActive(false);
			}
		}
		else if(_Gamephase == GamePhase.KICKOFF)
		{
			Destroy(gameObject);
		}
	}

	public void Initialize(Vector3 _Direction)
	{
		m_Rigidbody = GetComponentInChildren<Rigidbody>();
		// The direction is normalised before up is added, so (1,0,0) of any length gives an
		// impulse of (2000,2000,0).
		m_Rigidbody.AddForce((Vector3.up + _Direction.normalized) * 2000, ForceMode.Impulse);

		Invoke("SelfDestroy", 2.5f);
	}

	public void SelfDestroy()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses the rigidbody found by Initialize, so it must be called after it.
	/// </summary>
	public void Reset()
	{
		m_Rigidbody.transform.localPosition = Vector3.zero;
	}

	public CharacterSkinController SkinController
	{
		get { return m_SkinController; }
		set { m_SkinController = value; }
	}
}
