// Plain stand-ins for Unity's drawn and played components: Camera (one fixed perspective
// projection), Animator (parameters, speed, Play, state info), ParticleSystem, AudioSource,
// AudioClip, Renderer, Material, Sprite, Texture and TextMesh. They keep values; nothing is
// drawn or played. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float TanHalfFov = 0.57735f; // a 60 degree vertical field of view
        public RenderTexture targetTexture;

        private Vector3 CameraSpace(Vector3 screen)
        {
            float half = Screen.height / 2f;
            return new Vector3((screen.x - Screen.width / 2f) / half * TanHalfFov, (screen.y - half) / half * TanHalfFov, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * CameraSpace(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // A point at or behind the camera gives (-1, -1, depth) in this stub. Unity still
            // projects such a point, mirrored.
            if (local.z <= 1e-5f) return new Vector3(-1, -1, local.z);
            float half = Screen.height / 2f;
            return new Vector3(local.x / local.z / TanHalfFov * half + Screen.width / 2f, local.y / local.z / TanHalfFov * half + half, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private string state = "";
        private float stateStart;
        private float stateOffset;

        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void SetTrigger(int id) { parameters[id] = true; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateStart = Time.time;
            stateOffset = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Here normalizedTime is the seconds since Play times speed, plus the start offset, as
            // if every state lasted one second. Unity divides by the state's length, and
            // layerIndex is ignored in this stub.
            return new AnimatorStateInfo { normalizedTime = stateOffset + (Time.time - stateStart) * speed };
        }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve { constant = value }; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value; } }
        }

        private int maxParticles = 1000;
        private MinMaxCurve startSize = 1f;
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { system = this }; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Texture : Object { }

    public enum RenderTextureFormat { Default }
    public enum RenderTextureReadWrite { Default }
    public enum RenderTextureMemoryless { None, Depth }

    public class RenderTexture : Texture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing, RenderTextureMemoryless memorylessMode)
        {
            return new RenderTexture();
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material[] ownMaterials = { new Material() };

        public Material material
        {
            // In this stub, material and sharedMaterial give the same object, so a material set on
            // two renderers changes for both. Unity's material getter first gives the renderer its
            // own copy.
            get { return ownMaterials[0]; }
            set { ownMaterials[0] = value; }
        }

        public Material sharedMaterial { get { return ownMaterials[0]; } }

        public Material[] materials
        {
            get { return ownMaterials; }
            set { ownMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
