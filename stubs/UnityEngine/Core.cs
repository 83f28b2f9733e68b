// Stand-in for the Unity engine (UnityEngine): time, input set by the host, application,
// debug log, attributes, yield instructions, Resources over the Resources folder beside the
// program, and JsonUtility through System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host sets it before each Step.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly bool[] s_Buttons = new bool[3], s_PrevButtons = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
        /// <summary>
        /// An axis never set reads 0 here, unlike Unity, which throws for an axis not set up in the
        /// Input Manager; values also come back exactly as set, without smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static void SetMouseButton(int button, bool pressed) => s_Buttons[button] = pressed;
        public static bool GetMouseButton(int button) => s_Buttons[button];
        public static bool GetMouseButtonDown(int button) => s_Buttons[button] && !s_PrevButtons[button];
        public static bool GetMouseButtonUp(int button) => !s_Buttons[button] && s_PrevButtons[button];
        internal static void EndFrame() => Array.Copy(s_Buttons, s_PrevButtons, 3);
        internal static void Reset()
        {
            s_Axes.Clear(); Array.Clear(s_Buttons, 0, 3); Array.Clear(s_PrevButtons, 0, 3);
            mousePosition = Vector3.zero; touches = new Touch[0];
        }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer, Switch }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static Action<string> Logged { get; set; }
        /// <summary>
        /// Only forwards to Logged, so nothing is printed unless the host sets it, unlike Unity,
        /// which writes to the console and log.
        /// </summary>
        public static void Log(object message) { Logged?.Invoke(message?.ToString()); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_End = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0f) m_End = Time.unscaledTime + waitTime;
                return Time.unscaledTime < m_End;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true, so every load counts as finished at once, unlike Unity, where it stays
        /// false until the operation completes.
        /// </summary>
        public bool isDone => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads the Resources folder copied beside the program: a text file is a TextAsset,
    /// a .prefab file a blank prefab, any other file a blank asset of the asked type (placeholder art or sound).</summary>
    public static class Resources
    {
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Takes the first file whose name matches, with any extension, and builds a blank asset of
        /// the asked type, unlike Unity, which returns the stored asset itself.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (typeof(T).IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
                if (typeof(T) == typeof(GameObject)) return Host.Prefab(name) as T;
                var asset = (T)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Fills public fields only, so private [SerializeField] fields stay at their defaults,
        /// unlike Unity's JsonUtility.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MinAttribute : Attribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { internal readonly Type m_Type; public RequireComponent(Type type) { m_Type = type; } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
}
