/*
 * Builds six thin box triggers around the pitch from a size set in Awake, and pushes a player who
 * touches one back into the pitch and into the bumped state.
 */
using UnityEngine;

public class PitchLimit : MonoBehaviour
{
	private Vector3 m_PitchLimits;
	private BoxCollider[] m_Colliders;

	[SerializeField] private bool m_DisplayDebug;

	private void Awake()
	{
		m_Colliders = GetComponentsInChildren<BoxCollider>();

		m_PitchLimits = new Vector3(622, 100, 1300);
		Initialize(m_PitchLimits.x, m_PitchLimits.y, m_PitchLimits.z);
	}

	public void Initialize(float _X, float _Y, float _Z)
	{
		// Needs at least six BoxColliders in the children, taken in hierarchy order: walls at
		// x=±X/2 and z=±Z/2, a top at y=Y/2 and a floor at the centre; with a width of 622 the
		// side walls sit at x=±311.
		m_Colliders[0].center = Vector3.right	* _X / 2;
		m_Colliders[0].size = new Vector3(1, _Y, _Z); 
		m_Colliders[1].center = Vector3.left	* _X / 2;
		m_Colliders[1].size = new Vector3(1, _Y, _Z);
		m_Colliders[2].center = Vector3.forward * _Z / 2;
		m_Colliders[2].size = new Vector3(_X, _Y, 1);
		m_Colliders[3].center = Vector3.back	* _Z / 2;
		m_Colliders[3].size = new Vector3(_X, _Y, 1);
		m_Colliders[4].center = Vector3.up		* _Y / 2;
		m_Colliders[4].size = new Vector3(_X, 1, _Z);
		m_Colliders[5].center = Vector3.zero;
		m_Colliders[5].size = new Vector3(_X, 1, _Z);
	}

	private void OnDrawGizmos()
	{
		if(!m_DisplayDebug)
		{
			return;
		}

		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(Vector3.zero, m_PitchLimits);
	}

	private void OnTriggerEnter(Collider _Other)
	{
		Player player = _Other.gameObject.GetComponent<Player>();
		if(player)
		{
			Vector3 newPosition = player.transform.position;
			// The shift is always along x toward the centre line, so x=305 becomes 295 and x=0
			// becomes 10.
			newPosition.x += (newPosition.x > 0 ? -10 : 10);
			player.transform.position = newPosition;

			player.m_MoveSystem.m_PhysicBody.Speed = 30;
			player.m_MoveSystem.m_PhysicBody.BumpDirection = -player.m_MoveSystem.m_PhysicBody.Direction;
			player.m_MoveSystem.m_PhysicBody.BumpSpeed = 100;
			player.State = MoveState.Bumped;
		}
	}
}
