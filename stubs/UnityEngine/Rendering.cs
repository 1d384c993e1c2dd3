// Stand-in for the Unity engine's animation, particles and rendering: not the engine, nothing is drawn or
// animated. These types only record what the code sets (animator states and parameters, particle play
// state, materials and colours), for the start to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        public AnimatorCullingMode cullingMode;

        // Stand-in only: the last state played and the last trigger set.
        public string m_State;
        public string m_Trigger;

        public void Play(string stateName) => m_State = stateName;

        public void SetTrigger(string name) => m_Trigger = name;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                p.isPlaying = false;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        /// <summary>
        /// Copies only the name and colour, unlike Unity, whose copy takes the source's shader and
        /// all its properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public static class Shader
    {
        // Stand-in only: the global values set.
        public static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();

        public static void SetGlobalFloat(string name, float value) => s_GlobalFloats[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] bool m_Instanced;

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        // Reading material(s) gives this renderer its own copies, as the engine does.
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Instanced = true;
                    sharedMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
                }
                return (Material[])sharedMaterials.Clone();
            }
            set
            {
                m_Instanced = true;
                sharedMaterials = (Material[])value.Clone();
            }
        }

        public Material material
        {
            get => materials.Length > 0 ? sharedMaterials[0] : null;
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }
}
