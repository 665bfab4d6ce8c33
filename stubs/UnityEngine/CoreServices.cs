// Stand-in of the Unity engine: Input and Screen (values the host sets through PlayerLoop),
// SystemInfo, PlayerPrefs kept in a file under persistentDataPath, Resources loaded from the
// Assets/**/Resources folders as blank placeholder assets, TextAsset, WWW as a real HTTP GET, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static Vector3 mouse, accel;
        internal static bool mouseDown;
        internal static int touches;

        /// <summary>
        /// An axis the host never set reads 0 in this stub. Unity throws an ArgumentException for
        /// an axis that is not set up in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        /// <summary>
        /// A button name that is not known reads false in this stub. Unity throws an
        /// ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        /// <summary>
        /// Only the left button (0) can report as held in this stub; 1 and 2 always read false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector3 acceleration { get { return accel; } }
        public static int touchCount { get { return touches; } }

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            mouse = accel = Vector3.zero;
            mouseDown = false;
            touches = 0;
        }
    }

    public static class Screen
    {
        internal static int w = 1280, h = 720;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
    }

    public static class SystemInfo
    {
        /// FNV-1a of the machine name: the same on every launch, unlike string.GetHashCode.
        public static string deviceUniqueIdentifier
        {
            get { uint h = 2166136261; foreach (char c in Environment.MachineName) h = (h ^ c) * 16777619; return h.ToString("x8"); }
        }
    }

    /// Integer preferences, kept as "key=value" lines in PlayerPrefs.txt under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v))
                                values[line.Substring(0, eq)] = v;
                        }
                }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Each SetInt rewrites the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }
    }

    public class TextAsset : Object
    {
        public string text = "";
    }

    public static class Resources
    {
        internal static string assetsPath;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            loaded.Clear();
        }

        static string AssetsFolder()
        {
            if (assetsPath != null)
                return assetsPath;
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                        return Path.Combine(d.FullName, "Assets");
            return null;
        }

        static string FindFile(string path)
        {
            string assets = AssetsFolder();
            if (assets == null)
                return null;
            string wanted = path.Replace('\\', '/');
            foreach (string folder in Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories))
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (file.EndsWith(".meta"))
                        continue;
                    string rel = Path.GetRelativePath(folder, file).Replace('\\', '/');
                    string ext = Path.GetExtension(rel);
                    if (rel == wanted || rel.Substring(0, rel.Length - ext.Length) == wanted)
                        return file;
                }
            return null;
        }

        /// A blank placeholder of the asked type (a TextAsset holds the file's text), or null when no
        /// file is there.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance;
            if (loaded.TryGetValue(key, out Object cached) && cached)
                return cached;
            string file = FindFile(path);
            if (file == null)
                return null;
            Type type = systemTypeInstance;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == null || type == typeof(Object))
                type = ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd" ? typeof(Texture2D) : ext == ".fbx" || ext == ".obj" ? typeof(Mesh) : typeof(TextAsset);
            else if (type == typeof(Texture))
                type = typeof(Texture2D);
            // The asked type is created for any file that matches the path, so asking for a
            // Texture2D on a text file gives a blank Texture2D. Unity returns null when the file
            // holds no asset of that type.
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            if (asset is TextAsset t)
                t.text = File.ReadAllText(file);
            loaded[key] = asset;
            return asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Nothing is freed in this stub, and the load cache keeps every asset. The operation comes
        /// back already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { progress = 1, isDone = true };
        }
    }

    /// A real HTTP GET; a coroutine that yields it waits until it is done.
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<string> Get(string url)
        {
            using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                return await client.GetStringAsync(url).ConfigureAwait(false);
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }

        public string error
        {
            get { return request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "canceled" : null; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
