// Stand-in for Unity's services around the scripts: time, log, input, screen, player prefs, resources,
// scene loading and the plain rendering types (materials, renderers, cameras, textures, sprites, gizmos).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time { get { return (float)Engine.clock; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        static string path;

        /// <summary>The host or a test may set it before first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (path == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "driftgame", "data");
                return path;
            }
            // Unlike Unity's read-only path, this one can be set, which creates the folder; while
            // unset, it falls under the system temp path.
            set { path = value; Directory.CreateDirectory(value); }
        }

        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
    }

    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Read()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        }

        static void Write(string key, string value)
        {
            var all = Read();
            if (value == null) all.Remove(key); else all[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
        }

        public static string GetString(string key, string defaultValue = "") { string v; return Read().TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { string v; return Read().TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetString(string key, string value) { Write(key, value); }
        public static void SetInt(string key, int value) { Write(key, value.ToString()); }
        public static void DeleteKey(string key) { Write(key, null); }
        /// <summary>
        /// Does nothing, as every Set and DeleteKey already rewrites the JSON file; Unity holds
        /// changes until Save or quit.
        /// </summary>
        public static void Save() { }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode pressed;
        /// <summary>The host presses a key; it is down for the next frame only.</summary>
        public static void Press(KeyCode key) { pressed = key; }
        public static bool GetKeyDown(KeyCode key) { return pressed == key; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Object prefab) { loaded[path] = prefab; }

        /// <summary>A registered prefab, else a text file of that name, else a blank placeholder (null for text).</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object found;
            if (!loaded.TryGetValue(path, out found))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } as T;
                if (typeof(T) == typeof(TextAsset)) return null;
                // Unity returns null for a path with no asset; here a blank Material or an empty
                // prefab named after the path is cached and returned.
                found = typeof(T) == typeof(Material) ? new Material()
                    : Engine.Prefab(() => new GameObject(path, typeof(T) == typeof(RectTransform) ? new[] { typeof(RectTransform) } : new Type[0]));
                loaded[path] = found;
            }
            GameObject go = found as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : (T)found;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always a new shader with the given name, while Unity returns null for an unknown name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
        public Bounds bounds;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Completes next frame: the old scene is destroyed and the registered builder runs.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.Load(sceneName); }
    }
}
