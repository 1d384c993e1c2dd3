/*
 * Combines a steering velocity and a bump velocity into one displacement for the current frame.
 */
using UnityEngine;

public struct Velocity
{
	public float Speed;
	public float BumpSpeed;
	public Vector3 Direction;
	public Vector3 BumpDirection;

	public Velocity(float _Speed, float _BumpSpeed, Vector3 _Direction, Vector3 _BumpDirection)
	{
		Speed = _Speed;
		BumpSpeed = _BumpSpeed;
		Direction = _Direction;
		BumpDirection = _BumpDirection;
	}

	public Vector3 Value
	{
		get
		{
			// A Direction of (1,0,0) at Speed 2 with a zero bump gives (2,0,0) scaled by this
			// frame's deltaTime.
			return (Direction * Speed  + BumpDirection * BumpSpeed) * Time.deltaTime;
		}
	}
}
