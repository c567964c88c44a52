// Stand-in for the Unity engine (not the engine itself): math types, time, input, screen,
// application, logging, resources and plain components.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>As the engine: equal when closer than 1e-5.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public bool Equals(Vector3 o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
        public override bool Equals(object o) => o is Vector3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
        }
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        static Quaternion Axis(float deg, float ax, float ay, float az)
        {
            double h = deg * Math.PI / 360, s = Math.Sin(h);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(h));
        }
        /// <summary>As the engine: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
        public Vector3 eulerAngles
        {
            get
            {
                double sx = 2 * (w * x - y * z);
                double ex = Math.Abs(sx) >= 1 ? Math.PI / 2 * Math.Sign(sx) : Math.Asin(sx);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                const double deg = 180 / Math.PI;
                return Normalize(new Vector3((float)(ex * deg), (float)(ey * deg), (float)(ez * deg)));
            }
        }
        internal static Vector3 Normalize(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return Math.Abs(a - 360) < 1e-4f ? 0 : (float)Math.Round(a, 4); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public static class Mathf
    {
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Abs(int v) => Math.Abs(v);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Vector3 axes;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Any name other than "Mouse X" and "Mouse Y" gives 0 here, whereas Unity throws
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? axes.x : axisName == "Mouse Y" ? axes.y : 0;

        /// <summary>Host: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Host: moves the pointer; the mouse axes give the move (0.1 a pixel) for the next frame.</summary>
        public static void MoveMouse(float x, float y)
        {
            axes = new Vector3((x - mousePosition.x) * 0.1f, (y - mousePosition.y) * 0.1f);
            mousePosition = new Vector3(x, y);
        }
        internal static void EndFrame() { down.Clear(); axes = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are settable in this stub; in Unity they are read-only and report the
        /// real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;
        internal static void Raise(string msg, string stack, LogType type) => logMessageReceivedThreaded?.Invoke(msg, stack, type);

        /// <summary>The folder named by the environment variable PERSISTENT_DATA_PATH, else a folder in the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
                Directory.CreateDirectory(p);
                return p.TrimEnd('/');
            }
        }
        /// <summary>
        /// Fixed at "1.0" here; Unity returns the version from the player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Always reports a local network in this stub, whereas Unity reports the device's real
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Ends the run: the host stops after the current command.</summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name here, whereas Unity gives a device-specific identifier string.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(object message, LogType type, string stack = "")
        {
            lock (gate) Console.WriteLine(type == LogType.Log ? $"{message}" : $"[{type}] {message}");
            Application.Raise($"{message}", stack, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogException(Exception e) => Write($"{e.GetType().Name}: {e.Message}", LogType.Exception, e.StackTrace ?? "");
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            if (prefabs.TryGetValue(path, out var prefab)) return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
            foreach (var ext in new[] { ".txt", ".png", ".jpg" })
            {
                var file = Path.Combine(Root, path + ext);
                if (!File.Exists(file)) continue;
                Object asset = ext == ".txt" ? new TextAsset(File.ReadAllText(file)) : new Sprite();
                asset.name = Path.GetFileName(path);
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            }
            return null;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Texture2D : Texture
    {
        byte[] rgba;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { Resize(width, height); }
        void Resize(int w, int h) { width = w; height = h; rgba = new byte[w * h * 4]; }

        /// <summary>Decodes PNG or JPG bytes (StbImageSharp); false when they are not an image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height; rgba = img.Data;
                return true;
            }
            catch (Exception) { return false; }
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        /// <summary>
        /// Coordinates are not clamped here: out-of-range values read a neighbouring row or throw,
        /// whereas Unity clamps or repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
        }
        public void SetPixel(int x, int y, Color c)
        {
            int i = (y * width + x) * 4;
            rgba[i] = B(c.r); rgba[i + 1] = B(c.g); rgba[i + 2] = B(c.b); rgba[i + 3] = B(c.a);
        }
        static byte B(float v) => (byte)Math.Round(Mathf.Clamp(v, 0, 1) * 255);
        /// <summary>
        /// Empty in this stub because pixels live only in the byte array; in Unity, Apply uploads
        /// the SetPixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag, so isPlaying stays true until Stop; in Unity, isPlaying turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
    public class Camera : Behaviour { public bool orthographic { get; set; } }
    public class Light : Behaviour { }
    public class Rigidbody : Component { public bool freezeRotation { get; set; } }
    public class Material : Object { public Color color { get; set; } = Color.white; }
    public class Shader : Object { }
    public class ScriptableObject : Object { }
    public class Collision { public GameObject gameObject { get; } public Collision(GameObject other) { gameObject = other; } }
    public class Collision2D { public GameObject gameObject { get; } public Collision2D(GameObject other) { gameObject = other; } }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
    public class Canvas : Behaviour { public float scaleFactor { get; set; } = 1; }
}
