/*
 * Throttles an action so that calling Update every frame runs it at most once per delay, 0.5 s by
 * default.
 */
using UnityEngine;

public class UpdateDelayer
{
	private readonly float m_UpdateDelay;
	private float m_LastUpdateTime;
	public Vector2 m_LastDirection;

	public UpdateDelayer()
	{
		m_UpdateDelay = 0.5f;
	}

	public UpdateDelayer(float _UpdateDelay)
	{
		m_LastDirection = Vector2.zero;
		m_UpdateDelay = _UpdateDelay;
	}

	private bool IsUpdateReady
	{
		// The comparison is strict, and the last time starts at 0, so the first run needs
		// Time.time past the delay.
		get { return Time.time - m_LastUpdateTime > m_UpdateDelay; }
	}

	public void Update(System.Action _Action)
	{
		if (!IsUpdateReady)
			return;

		m_LastUpdateTime = Time.time;
		_Action();
	}
}
