/*
 * Logs a defeat or victory message, then a touchdown message, when the ball enters this trigger; a
 * team A area counts as defeat.
 */
using UnityEngine;

public class TouchDownArea : MonoBehaviour
{
	public Team	m_Team;

	private void OnTriggerEnter(Collider _Collider)
	{
		Ball ball = _Collider.GetComponent<Ball>();
		if(ball)
		{
			if(m_Team == Team.A)
			{
				Debug.Log("Defeat !");
			}
			else
			{
				Debug.Log("Victory !");
			}
			Debug.Log("TOUCHDOWN !");
		}
	}
}
