/*
 * Destroys its GameObject on the first frame after more than m_Delay seconds have passed since
 * Awake.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour 
{
	public float m_Delay = 1f;
	private float m_Time;
	
	void Awake()
	{
		m_Time = Time.time;
	}

	void Update()
	{
		if (Time.time - m_Time > m_Delay)
		{
			Destroy(gameObject);
		}
	}
}
