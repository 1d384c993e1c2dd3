/*
 * Static helpers that move and turn a PhysicBody and snapshot two colliding bodies into a
 * CollisionData record. Move updates Speed through Accelerate before translating, and Rotate turns
 * the body toward DesiredDirection; each returns at once when its active flag is off.
 */
using UnityEngine;

public static class Physic {

	public static CollisionData CreateCollisionData(PhysicBody _This, PhysicBody _Collided, Vector3 _CollisionPoint, Vector3 _VelocityPostCollision) {
		return new CollisionData {
			ThisPlayer = SavePlayerData(_This, _CollisionPoint),
			CollidedPlayer = SavePlayerData(_Collided, _CollisionPoint),
			CollisionPoint = _CollisionPoint,
			VelocityPostCollision = _VelocityPostCollision,
			IsAllyCollision = _This.Player.Team == _Collided.Player.Team,
			IsHumanCollision = _This.Player.PlayerType != PlayerType.IA || _Collided.Player.PlayerType != PlayerType.IA,
		};
	}

	static PlayerDataBuffer SavePlayerData(PhysicBody _Body, Vector3 _CollisionPoint) {
		return new PlayerDataBuffer {
			Position = _Body.transform.position,
			State = _Body.State,
			Velocity = new Velocity(_Body.Speed, _Body.BumpSpeed, _Body.Direction, _Body.BumpDirection),
			IsPlayerAttacking = IsFrontCollision(_CollisionPoint, _Body),
			IsBallHolder = _Body.BallHolder,
		};
	}

	static bool IsFrontCollision(Vector3 _CollisionPoint, PhysicBody _Body) {
		// A hit counts as frontal when the flattened direction to the contact lies within 120
		// degrees of the body's forward, since a dot of -0.5 is the cosine of 120 degrees; a
		// contact straight behind gives -1 and fails.
		Vector3 collisionDir = (_CollisionPoint.Flat() - _Body.transform.position.Flat()).normalized;
		float normalDot = Vector3.Dot(_Body.transform.forward, collisionDir);
		return normalDot > -0.5f;
	}

	public static void Move(PhysicBody _Body) {
		if ( !_Body.MovementActive )
			return;
		Accelerate(_Body);

		// Bumped bodies move along BumpDirection scaled by frame time, while other states
		// translate by the Velocity value as given.
		if ( _Body.State == MoveState.Bumped ) {
			_Body.transform.Translate(_Body.BumpDirection * _Body.BumpSpeed * Time.deltaTime, Space.World);
		}
		else {
			_Body.transform.Translate(_Body.Velocity, Space.World);
		}
	}

	static void Accelerate(PhysicBody _Body) {
		bool isDesiredSpeedHigher = _Body.Speed < _Body.DesiredSpeed;
		float accelerationForce = !isDesiredSpeedHigher ? _Body.Deceleration : _Body.Acceleration;

		// When slowing, any speed under 10 snaps to the desired speed first so the lerp does not
		// creep toward it.
		if ( !isDesiredSpeedHigher && _Body.Speed < 10.0F ) {
			_Body.Speed = _Body.DesiredSpeed;
		}

		// The lerp factor is force times frame time: Speed 20, DesiredSpeed 30, Acceleration 4 and
		// a frame of 0.02 give 20 + 10 × 0.08 = 20.8.
		_Body.Speed = Mathf.Lerp(_Body.Speed, _Body.DesiredSpeed, accelerationForce * Time.deltaTime);
	}

	public static void Rotate(PhysicBody _Body) {
		if ( !_Body.RotationActive )
			return;

		Vector3 desiredDir = Vector3.Lerp(_Body.Direction, _Body.DesiredDirection, Time.deltaTime * _Body.AngularSpeed);
		if ( _Body.DesiredDirection != _Body.Direction ) {
			_Body.transform.rotation = Quaternion.LookRotation(desiredDir, Vector3.up);
		}
	}
}
