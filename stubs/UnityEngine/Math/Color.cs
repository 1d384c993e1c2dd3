// Stand-in for the Unity engine (not the engine): Color, an RGBA colour with float channels from 0 to 1.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _R, float _G, float _B, float _A = 1f)
        {
            r = _R;
            g = _G;
            b = _B;
            a = _A;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f);
    }
}
