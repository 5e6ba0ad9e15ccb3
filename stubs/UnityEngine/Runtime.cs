// Stand-in for the game engine's (UnityEngine, Unity 4 era) runtime services: time, input, logging,
// saved preferences, resources, cameras, plain-state components, immediate-mode GUI and the web
// request. Only what the game's scripts call; nothing is drawn or played. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum KeyCode { None, Space, LeftShift, RightShift, Escape, Mouse0 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
    }

    public static class Application
    {
        public static bool isEditor { get { return Engine.IsEditor; } }
        public static RuntimePlatform platform { get { return Engine.Platform; } }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }
        public static bool GetMouseButton(int button) { return Engine.MouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return Engine.MouseButtons[button] && !Engine.ButtonBefore(button); }
        public static bool GetMouseButtonUp(int button) { return !Engine.MouseButtons[button] && Engine.ButtonBefore(button); }
        public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
        public static int touchCount { get { return Engine.Touches.Count; } }
        public static Touch GetTouch(int index) { return Engine.Touches[index]; }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return Engine.DebugBuild; } }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            Engine.Logs.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line or ray in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// These draw nothing in this stub; in Unity they draw in the Scene view when called from
        /// OnDrawGizmos.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>
    /// Kept in a file (PLAYERPREFS_FILE, else PlayerPrefs.txt beside the program), written at the end
    /// of each frame and when the engine resets or the program ends, so the next run reads what this
    /// one set.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static bool dirty;

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Values()
        {
            if (values == null || loadedFrom != FilePath)
            {
                Flush();
                values = new Dictionary<string, string>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                            values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            dirty = true;
        }

        /// <summary>The engine writes the file at the end of each frame in which a value changed.</summary>
        internal static void Flush()
        {
            if (!dirty)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(loadedFrom, lines);
            dirty = false;
        }

        static string Get(string key)
        {
            string v;
            return Values().TryGetValue(key, out v) ? v : null;
        }

        public static bool HasKey(string key) { return Get(key) != null; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            loadedFrom = FilePath;
            dirty = false;
            File.Delete(FilePath);
        }
    }

    public static class Resources
    {
        /// <summary>What the host registered under this path (Engine.AddResource), else null.</summary>
        public static Object Load(string path) { return Engine.Load(path); }
        /// <summary>
        /// Does nothing here, unlike Unity, which unloads assets that nothing references and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return transform.position + transform.right * ((v.x * 2f - 1f) * orthographicSize * aspect)
                + transform.up * ((v.y * 2f - 1f) * orthographicSize) + transform.forward * v.z;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float vx = Vector3.Dot(d, transform.right) / (orthographicSize * aspect) * 0.5f + 0.5f;
            float vy = Vector3.Dot(d, transform.up) / orthographicSize * 0.5f + 0.5f;
            return new Vector3(vx * Screen.width, vy * Screen.height, Vector3.Dot(d, transform.forward));
        }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying;
        public float time;

        /// <summary>
        /// Play only sets the flag: no clip is sampled and time never advances. Unity's Play
        /// returns a bool, which this one does not.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Rewind() { time = 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>
        /// Adds a Renderer when none is attached, unlike Unity 4's Component.renderer, which gives
        /// null in that case.
        /// </summary>
        public Renderer renderer { get { return GetComponent<Renderer>() ?? gameObject.AddComponent<Renderer>(); } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>What OnGUI lays out is kept as text in Engine.GUILines, one line a horizontal group.</summary>
    public static class GUILayout
    {
        static List<string> row;

        /// <summary>
        /// BeginArea and EndArea ignore the rectangle, where Unity lays out the enclosed controls
        /// inside it.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { row = new List<string>(); }

        public static void EndHorizontal()
        {
            Engine.GUILines.Add(string.Join("\t", row));
            row = null;
        }

        public static void Label(string text)
        {
            if (row != null)
                row.Add(text);
            else
                Engine.GUILines.Add(text);
        }
    }

    /// <summary>
    /// A real HTTP GET that never leaves this machine: WWW_HOSTS ("host=127.0.0.1:port,...") sends a
    /// named host's requests to a local address; any other request ends at once with an error.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        string err, body;

        public WWW(string url)
        {
            Uri uri = new Uri(url);
            string local = null;
            foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(','))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == uri.Host)
                    local = kv[1].Trim();
            }
            if (local == null)
            {
                err = "Could not resolve host: " + uri.Host + " (no network here)";
                done = true;
                return;
            }
            client.GetAsync("http://" + local + uri.PathAndQuery).ContinueWith(t =>
            {
                if (t.IsFaulted)
                    err = t.Exception.InnerException.Message;
                else if (!t.Result.IsSuccessStatusCode)
                    err = (int)t.Result.StatusCode + " " + t.Result.ReasonPhrase;
                else
                    body = t.Result.Content.ReadAsStringAsync().Result;
                done = true;
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return err; } }
        public string text { get { return body ?? ""; } }
        public void Dispose() { body = null; }
    }
}
