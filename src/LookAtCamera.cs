/*
 * Turns this object every frame to face the main camera found at Awake, logging an error if none
 * exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	private Transform m_Camera;
	private Transform m_Transform;

	void Awake() {
		m_Transform = transform;

		var mainCamera = Camera.main;
		if (mainCamera) { m_Camera = mainCamera.transform; }
		else { Debug.LogError("Look at camera | Can't find camera"); }
	}

	void Update() {
		m_Transform.LookAt(m_Camera);
	}
}
