using UnityEngine;

public static class Trajectory
{
    /// <summary>
    /// Where a runner leaving _ShooterPosition at _ShotSpeed meets a target moving at a constant
    /// velocity; the target's position when no meeting is possible.
    /// </summary>
    public static Vector3 FirstOrderIntercept(Vector3 _ShooterPosition, Vector3 _ShooterVelocity, float _ShotSpeed, Vector3 _TargetPosition, Vector3 _TargetVelocity)
    {
        Vector3 l_RelativePosition = _TargetPosition - _ShooterPosition;
        Vector3 l_RelativeVelocity = _TargetVelocity - _ShooterVelocity;
        return _TargetPosition + l_RelativeVelocity * FirstOrderInterceptTime(_ShotSpeed, l_RelativePosition, l_RelativeVelocity);
    }

    /// <summary>
    /// Smallest time t >= 0 with |_Position + _Velocity * t| = _ShotSpeed * t, or 0 when there is none.
    /// </summary>
    static float FirstOrderInterceptTime(float _ShotSpeed, Vector3 _Position, Vector3 _Velocity)
    {
        float a = Vector3.Dot(_Velocity, _Velocity) - _ShotSpeed * _ShotSpeed;
        float b = 2f * Vector3.Dot(_Velocity, _Position);
        float c = Vector3.Dot(_Position, _Position);

        if (Mathf.Abs(a) < 0.0001f)
        {
            // Same speeds: the equation is linear.
            return (b < 0f) ? Mathf.Max(-c / b, 0f) : 0f;
        }

        float l_Discriminant = b * b - 4f * a * c;
        if (l_Discriminant < 0f)
        {
            return 0f;
        }

        float l_Root = Mathf.Sqrt(l_Discriminant);
        float t1 = (-b + l_Root) / (2f * a);
        float t2 = (-b - l_Root) / (2f * a);
        if (t1 > 0f && t2 > 0f)
        {
            return Mathf.Min(t1, t2);
        }
        return Mathf.Max(Mathf.Max(t1, t2), 0f);
    }
}
