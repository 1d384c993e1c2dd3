// Stand-in for the Unity engine's Camera, Ray, Screen and Input: not the engine, nothing is drawn. The camera
// computes a real perspective projection from its transform; the screen is a fixed 1080x1920 phone in
// portrait; Input holds what the start feeds through the stand-in-only setters (a press or release is seen
// by GetMouseButtonDown/Up for exactly one frame).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        // x, y in pixels; z the depth along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = local.z * TanHalf, w = h * aspect;
            return new Vector3((local.x / w + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = position.z * TanHalf, w = h * aspect;
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { P = 112, RightArrow = 275 }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => s_Held[button];

        public static bool GetMouseButtonDown(int button) => s_Down[button];

        public static bool GetMouseButtonUp(int button) => s_Up[button];

        // A phone has no keyboard.
        public static bool GetKeyDown(KeyCode key) => false;

        // ---- stand-in only: what a touch screen would feed ----

        public static void MoveMouse(Vector2 _Position) => mousePosition = _Position;

        public static void PressMouse(int _Button = 0)
        {
            s_Held[_Button] = true;
            s_Down[_Button] = true;
        }

        public static void ReleaseMouse(int _Button = 0)
        {
            s_Held[_Button] = false;
            s_Up[_Button] = true;
        }

        // Called by the frame loop at the end of each frame.
        internal static void EndFrame()
        {
            Array.Clear(s_Down, 0, 3);
            Array.Clear(s_Up, 0, 3);
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(s_Held, 0, 3);
            mousePosition = Vector3.zero;
        }
    }
}
