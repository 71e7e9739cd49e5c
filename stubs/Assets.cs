// Stand-in for Unity's assets and devices: Resources, sprites and textures (PNG through the Stb
// packages), a blank-rendering camera, sounds, PlayerPrefs, Application, Screen, Input, the
// Animator and the Android bridge (which only prints the calls it gets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class CreateAssetMenuAttribute : Attribute { }
    public class HideInInspectorAttribute : Attribute { }
    public enum TextureFormat { RGB24, RGBA32 }
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, Android, IPhonePlayer }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public class TextAsset : Object { public string text; }

    public class Texture2D : Object
    {
        public int width, height;
        internal byte[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width; this.height = height; pixels = new byte[width * height * 4];
        }
        /// <summary>Copies from RenderTexture.active; the stand-in renders nothing, so the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data)
        {
            var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = img.Width; height = img.Height; pixels = img.Data;
            // Always returns true, whereas Unity returns false for data it cannot decode.
            return true;
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// Pivot and pixelsPerUnit are ignored here; Unity keeps both on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class AudioClip : Object { public float length; }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class BoxCollider2D : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        [NonSerialized] float endTime = -1;
        public bool isPlaying => Time.time < endTime;
        public void Play()
        {
            // Plays no sound. It prints the clip name unless muted, and isPlaying stays true for
            // clip.length seconds of game time.
            endTime = Time.time + (clip ? clip.length : 0);
            if (!mute) Console.WriteLine("sound: " + (clip ? clip.name : name));
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float orthographicSize = 5;
        /// <summary>Normalized viewport rect, as set in the inspector.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main => Engine.Roots.Where(r => r.activeInHierarchy)
            .SelectMany(r => r.GetComponentsInChildren<Camera>()).FirstOrDefault(c => c.tag == "MainCamera");
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public void Render() { }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Assumes an orthographic camera covering the whole screen. Pixels per unit are 1920 /
            // (2 × 5) = 192, so (732, 1152) maps to (1, 1) plus the camera position. Unlike Unity,
            // rect and rotation are ignored.
            float ppu = Screen.height / (2 * orthographicSize);
            var c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / ppu + c.x, (p.y - Screen.height / 2f) / ppu + c.y, p.z);
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// In this stub this is the system temp folder, shared by every run; Unity gives each app
        /// its own folder.
        /// </summary>
        public static string persistentDataPath = Path.GetTempPath();
        public static string dataPath = Path.GetTempPath();
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
        /// <summary>Set by the host: the frame in which the pointer went down, and what it is over.</summary>
        public static int DownFrame = -1;
        public static GameObject PointerTarget;
        public static bool GetMouseButtonDown(int button) => button == 0 && DownFrame == Time.frameCount;
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Stationary };
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (path == null) return null;
            if (cache.TryGetValue((typeof(T), path), out var hit)) return (T)hit;
            var file = Path.Combine(Root, path);
            var name = Path.GetFileName(path);
            Object result = null;
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".json"))
                result = new TextAsset { text = File.ReadAllText(file + ".json"), name = name };
            else if ((typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                var tex = new Texture2D(1, 1) { name = name };
                tex.LoadImage(File.ReadAllBytes(file + ".png"));
                result = typeof(T) == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f), 100);
            }
            else if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                var b = File.ReadAllBytes(file + ".wav");
                // Length assumes a 44-byte WAV header with the byte rate at offset 28: (176444 −
                // 44) / 176400 = 1 second.
                result = new AudioClip { name = name, length = (b.Length - 44f) / BitConverter.ToInt32(b, 28) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(file + ".asset"))
                result = ReadAsset(typeof(T), File.ReadAllText(file + ".asset"), name);
            if (result != null) cache[(typeof(T), path)] = result;
            return (T)result;
        }

        public static void UnloadUnusedAssets() { }

        /// <summary>An .asset here is JSON: sprite fields hold resource paths, colours "#RRGGBBAA".</summary>
        static Object ReadAsset(Type type, string json, string name)
        {
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = name;
            using var doc = JsonDocument.Parse(json);
            foreach (var f in type.GetFields())
            {
                if (!doc.RootElement.TryGetProperty(f.Name, out var v)) continue;
                object value;
                if (f.FieldType == typeof(Sprite)) value = Load<Sprite>(v.GetString());
                else if (f.FieldType == typeof(Sprite[])) value = v.EnumerateArray().Select(e => Load<Sprite>(e.GetString())).ToArray();
                else if (f.FieldType == typeof(Color32)) value = ParseColor(v.GetString());
                else value = JsonSerializer.Deserialize(v.GetRawText(), f.FieldType);
                f.SetValue(asset, value);
            }
            return asset;
        }

        static Color32 ParseColor(string s)
        {
            var n = Convert.ToUInt32(s.TrimStart('#'), 16);
            // "#FF000080" gives n = 0xFF000080, so r = 255, g = 0, b = 0, a = 128.
            return new Color32((byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n);
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set rewrites the whole file, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : def;
        public static float GetFloat(string key, float def = 0) =>
            Values.TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
    }

    /// <summary>Bool parameters; a clip starts when its bool turns true and sends its events, by
    /// method name at their times, to the object's scripts.</summary>
    public class Animator : Behaviour
    {
        public class Clip { public string Bool; public (float time, string method)[] Events; }
        public List<Clip> Clips = new List<Clip>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] Clip playing;
        [NonSerialized] float elapsed;
        [NonSerialized] int fired;

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was && Clips.FirstOrDefault(c => c.Bool == name) is Clip clip) { playing = clip; elapsed = 0; fired = 0; }
            else if (!value && playing?.Bool == name) playing = null;
        }

        void Update()
        {
            var clip = playing;
            if (clip == null) return;
            elapsed += Time.deltaTime;
            while (playing == clip && fired < clip.Events.Length && clip.Events[fired].time <= elapsed + 0.0001f)
                SendMessage(clip.Events[fired++].method);
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public override string ToString() => className;
        public void CallStatic(string method, params object[] args) => Console.WriteLine($"android: {className}.{method}({string.Join(", ", args)})");
        /// <summary>
        /// Nothing reaches Java: the call is printed and default(T) returned, so null, 0 or false.
        /// GetStatic only names a new object after the field.
        /// </summary>
        public T CallStatic<T>(string method, params object[] args) { CallStatic(method, args); return default; }
        public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject(className + "." + field);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { public int sortingOrder; }
}
