// Stand-in for Unity's platform services: Application paths and language, simulated Time, Debug
// to the console, pointer Input set by the host, Screen and an orthographic Camera, Resources read
// from the Resources folder beside the program, JsonUtility on Newtonsoft.Json, and WWW for files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum SystemLanguage { English, Swedish }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string persistent = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>A folder that exists; a host or test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            // Unity's persistentDataPath is read-only; here it has a setter, and the folder is
            // created on each read.
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; }
        }

        public static SystemLanguage systemLanguage
        {
            // Any UI language other than Swedish reports English, while Unity reports many more
            // languages.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "sv" ? SystemLanguage.Swedish : SystemLanguage.English; }
        }

        /// <summary>
        /// This is settable here and defaults to a local network; in Unity it is read-only and
        /// comes from the device.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = time = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Input
    {
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is simulated; other buttons always read false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>Host side: the pointer goes down at a screen point.</summary>
        public static void Press(Vector3 screenPoint) { mousePosition = screenPoint; held = down = true; }

        /// <summary>Host side: the pointer comes up at a screen point.</summary>
        public static void Release(Vector3 screenPoint) { mousePosition = screenPoint; held = false; up = true; }

        internal static void EndFrame() { down = up = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is settable here and has fixed defaults; Unity's width and height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    /// <summary>An orthographic camera looking along z at its position.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active object tagged MainCamera is used even if its Camera is disabled or
        /// absent, whereas Unity returns the first enabled camera with that tag.
        /// </summary>
        public static Camera main { get { GameObject o = GameObject.FindWithTag("MainCamera"); return o == null ? null : o.GetComponent<Camera>(); } }

        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = position - transform.position;
            return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
            float y = (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
            return transform.position + new Vector3(x, y, position.z);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    /// <summary>Sprites are the PNG files under Resources beside the program, named by file.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".png");
            return typeof(T) == typeof(Sprite) && File.Exists(file) ? (T)(Object)SpriteAt(file) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)(Object)SpriteAt(f)).ToArray();
        }

        static Sprite SpriteAt(string file)
        {
            if (!loaded.TryGetValue(file, out Sprite sprite)) loaded[file] = sprite = new Sprite { name = Path.GetFileNameWithoutExtension(file) };
            return sprite;
        }
    }

    /// <summary>Public fields only, and no constructor is called, as Unity's JsonUtility.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Private fields marked SerializeField, which Unity's JsonUtility writes, are left out
        /// here.
        /// </summary>
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }

    /// <summary>Fetches a file:// address at once; yielding it resumes on the next frame.</summary>
    public class WWW : YieldInstruction
    {
        public string text { get; }

        public WWW(string url) { text = File.ReadAllText(new Uri(url).LocalPath); }
    }
}
