// Stand-in for the Unity engine (not the engine): Vector2, a 2D vector (screen points, x/z directions).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _X, float _Y)
        {
            x = _X;
            y = _Y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);
        public static Vector2 down => new Vector2(0f, -1f);
        public static Vector2 left => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public float sqrMagnitude => x * x + y * y;
        public float magnitude => MathF.Sqrt(sqrMagnitude);

        // Zero for vectors too short to normalise, as in the engine.
        public Vector2 normalized
        {
            get
            {
                float _Magnitude = magnitude;
                return _Magnitude > 1e-5f ? this / _Magnitude : zero;
            }
        }

        public static Vector2 operator +(Vector2 _A, Vector2 _B) => new Vector2(_A.x + _B.x, _A.y + _B.y);
        public static Vector2 operator -(Vector2 _A, Vector2 _B) => new Vector2(_A.x - _B.x, _A.y - _B.y);
        public static Vector2 operator -(Vector2 _A) => new Vector2(-_A.x, -_A.y);
        public static Vector2 operator *(Vector2 _A, float _D) => new Vector2(_A.x * _D, _A.y * _D);
        public static Vector2 operator /(Vector2 _A, float _D) => new Vector2(_A.x / _D, _A.y / _D);

        // Approximate, as in the engine: equal when closer than 1e-5.
        public static bool operator ==(Vector2 _A, Vector2 _B) => (_A - _B).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector2 _A, Vector2 _B) => !(_A == _B);
        public override bool Equals(object _Other) => _Other is Vector2 _V && x.Equals(_V.x) && y.Equals(_V.y);
        /// <summary>
        /// Hash values here come from HashCode.Combine, unlike the engine, which xors x's hash with
        /// y's hash shifted left by two bits.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(x, y);

        public static implicit operator Vector2(Vector3 _V) => new Vector2(_V.x, _V.y);
        public static implicit operator Vector3(Vector2 _V) => new Vector3(_V.x, _V.y, 0f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }
}
