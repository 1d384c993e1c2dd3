// Stand-in for the Unity engine (not the engine): Color32, an RGBA colour with byte channels (mesh vertex colours).
namespace UnityEngine
{
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
    }
}
