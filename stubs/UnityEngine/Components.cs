// Stand-in for the Unity engine (UnityEngine): cameras, canvases, materials as bags of named
// properties and keywords, renderers, animation (Animator parameters, AnimationCurve),
// particle systems and audio, with no rendering or sound output.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float fieldOfView { get; set; } = 60f;
        /// <summary>Viewport point of a world position, for a camera looking down its forward axis.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * Math.Max(local.z, 1e-5f);
            // x uses the same half-height as y, with no aspect ratio, so it matches Unity's
            // viewport only for a square view. Unity divides x by the camera's aspect.
            return new Vector3(0.5f + local.x / h / 2f, 0.5f + local.y / h / 2f, local.z);
        }
    }



    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Ignores the camera and always returns true, unlike Unity, which casts a ray onto the
            // rect's plane and returns false when it misses.
            worldPoint = rect.position + (Vector3)screenPoint;
            return true;
        }
    }

    public class Shader : Object
    {
        static readonly List<string> s_Ids = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!s_Ids.Contains(name)) s_Ids.Add(name);
            return s_Ids.IndexOf(name);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, string> m_Tags = new Dictionary<string, string>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        /// <summary>
        /// Values set by id are stored apart from those set by name, so GetFloat(name) does not see
        /// them. In Unity both forms address the same property.
        /// </summary>
        public void SetFloat(int id, float value) => m_Floats["#" + id] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int id, int value) => SetFloat(id, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetOverrideTag(string tag, string value) => m_Tags[tag] = value;
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public int renderQueue { get; set; } = -1;
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
    }

    public class MeshRenderer : Renderer { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>A curve over its keys, evaluated linearly between them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        /// <summary>
        /// Keys are joined by straight lines with tangents ignored, unlike Unity's curves, which
        /// interpolate along each key's tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
        public float length { get; set; }
    }

    /// <summary>Keeps its parameters; the current state's time advances with Time.deltaTime.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        public float stateLength { get; set; } = 1f;
        public float stateTime { get; set; }
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
        public bool GetBool(int id) => m_Parameters.TryGetValue(id, out var v) && (bool)v;
        public void SetTrigger(int id) { m_Parameters[id] = true; stateTime = 0f; }
        public void Play(string stateName, int layer = 0, float normalizedTime = 0f) => stateTime = normalizedTime * stateLength;
        /// <summary>
        /// The state hash and duration are ignored and only the time restarts; Unity blends into
        /// the named state over the duration.
        /// </summary>
        public void CrossFade(int stateHash, float duration) => stateTime = 0f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = stateTime / stateLength, length = stateLength };
        void Update() => stateTime += Time.deltaTime;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem m_System;
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
        }

        internal float m_Duration = 1f;
        internal bool m_Loop;
        public bool playOnAwake = true;
        public MainModule main => new MainModule { m_System = this };
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; time = 0f; }
        public void Stop() => isPlaying = false;
        void OnEnable() { if (playOnAwake) Play(); }
        /// <summary>Advances the particle time each frame of the host's loop.</summary>
        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time < m_Duration || m_Loop) return;
            time = m_Duration;
            isPlaying = false;
            gameObject.SendMessage("OnParticleSystemStopped");
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float m_PlayTime = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => m_PlayTime >= 0f && clip != null && (loop || m_PlayTime < clip.length / Math.Abs(pitch));
        public void Play() => m_PlayTime = 0f;
        /// <summary>
        /// Replaces clip and restarts playback, unlike Unity, which plays the one-shot alongside
        /// the current clip and leaves clip unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { clip = oneShot; Play(); }
        void Update() { if (m_PlayTime >= 0f) m_PlayTime += Time.deltaTime; }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer's exposed float parameters.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a parameter the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Rendering
{
    public enum RenderQueue { Geometry = 2000, Transparent = 3000 }
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    /// <summary>Walks straight to its destination at its speed, as on an open NavMesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }
        public NavMeshPathStatus pathStatus { get; private set; } = NavMeshPathStatus.PathComplete;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        void Update()
        {
            var next = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (next - transform.position) / Time.deltaTime : Vector3.zero;
            transform.position = next;
        }
    }
}
