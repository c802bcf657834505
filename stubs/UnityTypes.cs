// Stand-in for Unity's value types, plain components and static services (UnityEngine,
// UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.SocialPlatforms):
// only the members that src/ and example/ use. No sound or art: those are plain holders.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            float d = Distance(current, target);
            return d <= maxDistanceDelta || d == 0 ? target : current + (target - current) * (maxDistanceDelta / d);
        }
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return default(Quaternion); } }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    // Seeded the same way every run, so a run can be replayed.
    public static class Random {
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
        /// <summary>
        /// Unlike Unity, whose float Range can return max itself, this stub never returns max,
        /// because NextDouble stays below 1.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public struct Touch { public Vector2 position; }

    // The host sets the touches and the left mouse button; "Fire1" is the left mouse button.
    public static class Input {
        public static Touch[] touches = new Touch[0];
        public static bool mouseButton;
        public static int touchCount { get { return touches.Length; } }
        public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
        public static float GetAxisRaw(string axisName) { return axisName == "Fire1" && mouseButton ? 1 : 0; }
    }

    public static class PlayerPrefs {
        public static bool HasKey(string key) { return Engine.prefs.ContainsKey(key); }
        public static int GetInt(string key) { return Engine.prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
        public static void SetString(string key, string value) { Engine.prefs[key] = value; }
        public static void DeleteKey(string key) { Engine.prefs.Remove(key); }
        /// <summary>
        /// This stub writes nothing to disk, unlike Unity, where Save stores the prefs. The values
        /// live only in Engine.prefs for the run.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application {
        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Unlike Unity, which opens the address in a browser, this stub only prints an "OpenURL "
        /// line to standard output. The tests capture that line to check the link.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    // Orthographic, size 5, on a 540 x 960 pixel screen with its origin at the bottom left.
    public class Camera : Behaviour {
        public static Camera main {
            get {
                foreach (GameObject g in Engine.Active()) {
                    Camera c = g.tag == "MainCamera" ? g.GetComponent<Camera>() : null;
                    if (c != null) return c;
                }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - 270) / 96 + c.x, (p.y - 480) / 96 + c.y, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * 96 + 270, (p.y - c.y) * 96 + 480, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour {
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
    }
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public Vector2 position {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public class Material { public Color color = Color.white; }
    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class SpriteRenderer : Renderer { }
    public class Animator : Behaviour { }
    public class Animation : Behaviour { }
    public class Canvas : Behaviour { }
    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class TextAsset : Object {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }
    public class AudioSource : Behaviour {
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
    public static class AudioListener {
        public static float volume = 1;
    }

    // Social goes to the active platform, which the platform's own Activate sets.
    public static class Social {
        public static ISocialPlatform Active;
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
    public interface ILocalUser {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IScore {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) Engine.Guard(() => a()); }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Slider : Behaviour { public float value; }
    public class Button : Behaviour {
        public Graphic targetGraphic;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
