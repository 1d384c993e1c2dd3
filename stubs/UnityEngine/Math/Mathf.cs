// Stand-in for the Unity engine (not the engine): Mathf, the float helpers that the game calls.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        /// <summary>
        /// Fixed at the smallest denormal float here, unlike the engine, which uses the smallest
        /// normal float on platforms that flush denormals to zero.
        /// </summary>
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float _Value) => MathF.Abs(_Value);
        public static float Floor(float _Value) => MathF.Floor(_Value);
        public static float Pow(float _Value, float _Power) => MathF.Pow(_Value, _Power);
        public static float Sqrt(float _Value) => MathF.Sqrt(_Value);
        public static float Tan(float _Radians) => MathF.Tan(_Radians);
        public static int Max(int _A, int _B) => _A > _B ? _A : _B;
        public static float Max(float _A, float _B) => _A > _B ? _A : _B;
        public static int Min(int _A, int _B) => _A < _B ? _A : _B;
        public static float Min(float _A, float _B) => _A < _B ? _A : _B;
        public static int FloorToInt(float _Value) => (int)MathF.Floor(_Value);
        public static int CeilToInt(float _Value) => (int)MathF.Ceiling(_Value);

        // Halves round to the even integer, as the engine does.
        public static int RoundToInt(float _Value) => (int)Math.Round(_Value);

        public static float Clamp(float _Value, float _Min, float _Max) => _Value < _Min ? _Min : (_Value > _Max ? _Max : _Value);
        public static int Clamp(int _Value, int _Min, int _Max) => _Value < _Min ? _Min : (_Value > _Max ? _Max : _Value);
        public static float Clamp01(float _Value) => Clamp(_Value, 0f, 1f);

        // t is clamped to 0..1.
        public static float Lerp(float _A, float _B, float _T) => _A + (_B - _A) * Clamp01(_T);

        public static bool Approximately(float _A, float _B)
        {
            return MathF.Abs(_B - _A) < MathF.Max(1e-6f * MathF.Max(MathF.Abs(_A), MathF.Abs(_B)), Epsilon * 8f);
        }
    }
}
