// Stand-in for the Unity engine (not the engine): Vector3, a 3D vector (left-handed, Y up, Z forward).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _X, float _Y, float _Z)
        {
            x = _X;
            y = _Y;
            z = _Z;
        }

        public void Set(float _X, float _Y, float _Z)
        {
            x = _X;
            y = _Y;
            z = _Z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 back => new Vector3(0f, 0f, -1f);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        // Zero for vectors too short to normalise, as in the engine.
        public Vector3 normalized
        {
            get
            {
                float _Magnitude = magnitude;
                return _Magnitude > 1e-5f ? this / _Magnitude : zero;
            }
        }

        public static float SqrMagnitude(Vector3 _V) => _V.sqrMagnitude;
        public static float Distance(Vector3 _A, Vector3 _B) => (_A - _B).magnitude;
        public static float Dot(Vector3 _A, Vector3 _B) => _A.x * _B.x + _A.y * _B.y + _A.z * _B.z;
        public static Vector3 Scale(Vector3 _A, Vector3 _B) => new Vector3(_A.x * _B.x, _A.y * _B.y, _A.z * _B.z);

        public static Vector3 Cross(Vector3 _A, Vector3 _B)
        {
            return new Vector3(_A.y * _B.z - _A.z * _B.y, _A.z * _B.x - _A.x * _B.z, _A.x * _B.y - _A.y * _B.x);
        }

        // t is clamped to 0..1.
        public static Vector3 Lerp(Vector3 _A, Vector3 _B, float _T) => _A + (_B - _A) * Mathf.Clamp01(_T);

        // Unsigned angle in degrees, 0 when either vector is (nearly) zero.
        public static float Angle(Vector3 _From, Vector3 _To)
        {
            float _Denominator = MathF.Sqrt(_From.sqrMagnitude * _To.sqrMagnitude);
            if (_Denominator < 1e-15f)
            {
                return 0f;
            }
            return MathF.Acos(Mathf.Clamp(Dot(_From, _To) / _Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector3 operator +(Vector3 _A, Vector3 _B) => new Vector3(_A.x + _B.x, _A.y + _B.y, _A.z + _B.z);
        public static Vector3 operator -(Vector3 _A, Vector3 _B) => new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z);
        public static Vector3 operator -(Vector3 _A) => new Vector3(-_A.x, -_A.y, -_A.z);
        public static Vector3 operator *(Vector3 _A, float _D) => new Vector3(_A.x * _D, _A.y * _D, _A.z * _D);
        public static Vector3 operator /(Vector3 _A, float _D) => new Vector3(_A.x / _D, _A.y / _D, _A.z / _D);

        // Approximate, as in the engine: equal when closer than 1e-5.
        public static bool operator ==(Vector3 _A, Vector3 _B) => (_A - _B).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 _A, Vector3 _B) => !(_A == _B);
        public override bool Equals(object _Other) => _Other is Vector3 _V && x.Equals(_V.x) && y.Equals(_V.y) && z.Equals(_V.z);
        /// <summary>
        /// Hash values here come from HashCode.Combine, which is seeded anew in each process, so
        /// the same vector hashes differently from run to run, unlike the engine, which mixes the
        /// components' own hash codes with shifts and XOR and gives the same value every run.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}
