// Stand-in for Unity's assets and services: Resources, PlayerPrefs, meshes, materials, sprites, audio,
// WWW, and the Android bridge (AndroidJavaClass/AndroidJavaObject) that stands in for the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

        // The asset table, filled by the player as the engine's asset database. A GameObject put
        // here is a prefab: it never gets messages, and Instantiate makes live copies of it.
        public static void Add(string path, Object asset)
        {
            table[path] = asset;
            if (asset is GameObject g) g.isAsset = true;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        // Art that is not in the table is a blank placeholder named by its path.
        static Object Load(string path, Type type)
        {
            if (table.TryGetValue(path, out var asset)) return type.IsInstanceOfType(asset) ? asset : null;
            if (type == typeof(Object) || type == typeof(GameObject)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }
    }

    public static class PlayerPrefs
    {
        static string _path;
        static Dictionary<string, int> data;

        // The file the prefs are kept in, so that they survive a restart.
        public static string path
        {
            get => _path ?? (_path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs");
            set { _path = value; data = null; }
        }

        static Dictionary<string, int> Data => data ?? (data = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>());

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value));
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        int[] _triangles = new int[0];
        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;

        // As in Unity, reading material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (instance == null) instance = sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                return instance;
            }
            set => instance = sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }

        public Color color { get => properties.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => properties["_Color"] = value; }
        public void SetTexture(string name, Texture texture) => properties[name] = texture;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out var t) ? t as Texture : null;
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetVector(string name, Vector3 value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST"] = value;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 pivot = new Vector2(50, 50);
    }

    public class AudioClip : Object { }

    // The sound device: it plays nothing, and tells which clip is playing.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
    }

    public class Camera : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    // A real HTTP POST of the form. A coroutine that yields it resumes once the answer is in, so
    // runs stay repeatable.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public override bool keepWaiting { get { task.Wait(); return false; } }

        public WWW(string url, WWWForm form) { task = Post(url, form); }

        async Task Post(string url, WWWForm form)
        {
            try
            {
                var answer = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await answer.Content.ReadAsStringAsync();
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() { }
    }

    // The Android device: UI mode from a setting (4, television, unless UI_MODE_TYPE says otherwise).
    // Other calls (such as the controller link) are taken without an answer; the device answers
    // them with Unity messages, as UnitySendMessage does.
    public class AndroidJavaObject
    {
        public static int uiModeType = int.TryParse(Environment.GetEnvironmentVariable("UI_MODE_TYPE"), out var mode) ? mode : 4;
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, args);
        public void Call(string methodName, params object[] args) => Answer(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Answer(methodName, args);
        public T GetStatic<T>(string fieldName) => (T)Answer(fieldName, new object[0]);

        object Answer(string member, object[] args)
        {
            Debug.Log("Android " + className + "." + member + "(" + string.Join(", ", args) + ")");
            switch (member)
            {
                case "currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "getSystemService": return new AndroidJavaObject("android.app.UiModeManager");
                case "getCurrentModeType": return uiModeType;
                default: return null;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
