// Stand-in for the Unity engine (not the engine): Quaternion, rotations in the engine's left-handed, degree-based conventions.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _X, float _Y, float _Z, float _W)
        {
            x = _X;
            y = _Y;
            z = _Z;
            w = _W;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Positive angles turn clockwise when looking along the axis (left-handed).
        public static Quaternion AngleAxis(float _Angle, Vector3 _Axis)
        {
            Vector3 _Unit = _Axis.normalized;
            float _Half = _Angle * Mathf.Deg2Rad * 0.5f;
            float _Sin = MathF.Sin(_Half);
            return new Quaternion(_Unit.x * _Sin, _Unit.y * _Sin, _Unit.z * _Sin, MathF.Cos(_Half));
        }

        // Rotates about Z, then X, then Y (world axes), as the engine does.
        public static Quaternion Euler(float _X, float _Y, float _Z)
        {
            return AngleAxis(_Y, Vector3.up) * AngleAxis(_X, Vector3.right) * AngleAxis(_Z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 _Euler) => Euler(_Euler.x, _Euler.y, _Euler.z);

        // Z axis along _Forward, Y axis as close to _Upwards as it can be; identity for a zero direction.
        public static Quaternion LookRotation(Vector3 _Forward, Vector3 _Upwards)
        {
            Vector3 _Z = _Forward.normalized;
            if (_Z == Vector3.zero)
            {
                return identity;
            }
            Vector3 _X = Vector3.Cross(_Upwards, _Z).normalized;
            if (_X == Vector3.zero)
            {
                // _Upwards is parallel to _Forward: the shortest turn from Vector3.forward.
                return AngleAxis(Vector3.Angle(Vector3.forward, _Z), Vector3.Cross(Vector3.forward, _Z));
            }
            Vector3 _Y = Vector3.Cross(_Z, _X);

            // Rotation matrix with columns _X, _Y, _Z to quaternion.
            float _Trace = _X.x + _Y.y + _Z.z;
            if (_Trace > 0f)
            {
                float _S = MathF.Sqrt(_Trace + 1f) * 2f;
                return new Quaternion((_Y.z - _Z.y) / _S, (_Z.x - _X.z) / _S, (_X.y - _Y.x) / _S, 0.25f * _S);
            }
            if (_X.x > _Y.y && _X.x > _Z.z)
            {
                float _S = MathF.Sqrt(1f + _X.x - _Y.y - _Z.z) * 2f;
                return new Quaternion(0.25f * _S, (_Y.x + _X.y) / _S, (_Z.x + _X.z) / _S, (_Y.z - _Z.y) / _S);
            }
            if (_Y.y > _Z.z)
            {
                float _S = MathF.Sqrt(1f + _Y.y - _X.x - _Z.z) * 2f;
                return new Quaternion((_Y.x + _X.y) / _S, 0.25f * _S, (_Z.y + _Y.z) / _S, (_Z.x - _X.z) / _S);
            }
            float _S2 = MathF.Sqrt(1f + _Z.z - _X.x - _Y.y) * 2f;
            return new Quaternion((_Z.x + _X.z) / _S2, (_Z.y + _Y.z) / _S2, 0.25f * _S2, (_X.y - _Y.x) / _S2);
        }

        public static Quaternion Inverse(Quaternion _Q)
        {
            float _Norm = _Q.x * _Q.x + _Q.y * _Q.y + _Q.z * _Q.z + _Q.w * _Q.w;
            return new Quaternion(-_Q.x / _Norm, -_Q.y / _Norm, -_Q.z / _Norm, _Q.w / _Norm);
        }

        // _A * _B applies _B first, then _A.
        public static Quaternion operator *(Quaternion _A, Quaternion _B)
        {
            return new Quaternion(
                _A.w * _B.x + _A.x * _B.w + _A.y * _B.z - _A.z * _B.y,
                _A.w * _B.y + _A.y * _B.w + _A.z * _B.x - _A.x * _B.z,
                _A.w * _B.z + _A.z * _B.w + _A.x * _B.y - _A.y * _B.x,
                _A.w * _B.w - _A.x * _B.x - _A.y * _B.y - _A.z * _B.z);
        }

        public static Vector3 operator *(Quaternion _Q, Vector3 _V)
        {
            Vector3 _Axis = new Vector3(_Q.x, _Q.y, _Q.z);
            Vector3 _T = Vector3.Cross(_Axis, _V) * 2f;
            return _V + _T * _Q.w + Vector3.Cross(_Axis, _T);
        }
    }
}
