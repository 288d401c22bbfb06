// Stand-in for the engine's runtime services: Time, Application, Debug, PlayerPrefs, Screen, the
// touch and tilt input the host feeds each frame, the device settings and keyboard, and Resources,
// which reads layouts (prefabs) from Assets/Resources in a plain text form and gives a placeholder
// asset for any other file found there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
    }

    public static class Application
    {
        public static string loadedLevelName = string.Empty;
        public static int loadedLevel;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        // The device's browser is the host's: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening URL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        internal static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }

    // Typed values as on the device: a get of another type than the one stored answers the default.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll()
        {
            values.Clear();
        }

        // The values are kept in memory for the run, so there is nothing to flush.
        public static void Save()
        {
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        /// <summary>
        /// currentResolution here always equals Screen.width and Screen.height, whereas Unity in
        /// windowed mode reports the desktop's resolution instead.
        /// </summary>
        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The touches of this frame, fed by the host before it.
    public static class Input
    {
        static List<Touch> current = new List<Touch>();
        static Dictionary<int, Vector2> lastPosition = new Dictionary<int, Vector2>();

        public static Touch[] touches
        {
            get { return current.ToArray(); }
        }

        public static int touchCount
        {
            get { return current.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        internal static void Feed(TouchPhase phase, Vector2 position, int fingerId)
        {
            Vector2 last;
            Vector2 delta = phase != TouchPhase.Began && lastPosition.TryGetValue(fingerId, out last) ? position - last : Vector2.zero;
            lastPosition[fingerId] = position;
            current.Add(new Touch { fingerId = fingerId, position = position, deltaPosition = delta, phase = phase });
        }

        internal static void EndFrame()
        {
            current.Clear();
        }
    }

    public enum iPhoneTouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct iPhoneTouch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public iPhoneTouchPhase phase;
    }

    public static class iPhoneInput
    {
        public static Vector3 acceleration;

        public static iPhoneTouch[] touches
        {
            get
            {
                Touch[] all = Input.touches;
                iPhoneTouch[] result = new iPhoneTouch[all.Length];
                for (int i = 0; i < all.Length; i++)
                {
                    result[i] = new iPhoneTouch { fingerId = all[i].fingerId, position = all[i].position, deltaPosition = all[i].deltaPosition, phase = (iPhoneTouchPhase)all[i].phase };
                }
                return result;
            }
        }
    }

    public enum iPhoneGeneration
    {
        Unknown,
        iPhone,
        iPhone3G,
        iPhone3GS,
        iPodTouch1Gen,
        iPodTouch2Gen,
        iPodTouch3Gen,
        iPad1Gen
    }

    public enum iPhoneNetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class iPhoneSettings
    {
        /// <summary>
        /// These are fixed values in this stub, whereas Unity reports the running device's model
        /// and generation and its actual network reachability.
        /// </summary>
        public static string model = "Android";
        public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
        public static iPhoneNetworkReachability internetReachability = iPhoneNetworkReachability.ReachableViaLocalAreaNetwork;

        // Stable for this machine, as a device's identifier is.
        public static string uniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum iPhoneKeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation
    }

    // The on-screen keyboard; the host types the text and finishes it.
    public class iPhoneKeyboard
    {
        public static bool autorotateToLandscapeRight;
        static iPhoneKeyboard open;

        public string text;
        public bool done;

        /// <summary>
        /// keyboardType is ignored here, whereas Unity shows the keyboard layout it names; the stub
        /// only records the text and prints it.
        /// </summary>
        public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType)
        {
            open = new iPhoneKeyboard { text = text };
            Console.WriteLine("Keyboard open: " + text);
            return open;
        }

        internal static bool Finish(string text)
        {
            if (open == null)
            {
                return false;
            }
            open.text = text;
            open.done = true;
            open = null;
            return true;
        }
    }

    public static class Resources
    {
        static string root;
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Assets/Resources, found from the working folder or the program's folder upwards.
        static string Root
        {
            get
            {
                if (root == null)
                {
                    foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    {
                        // Only an Assets/Resources folder found by this upward search is read,
                        // whereas Unity gathers assets from every folder named Resources anywhere
                        // under Assets; if none is found, Root stays null and every Load gives
                        // null.
                        for (DirectoryInfo dir = new DirectoryInfo(start); dir != null && root == null; dir = dir.Parent)
                        {
                            string candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                            if (Directory.Exists(candidate))
                            {
                                root = candidate;
                            }
                        }
                    }
                }
                return root;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // Null where nothing is there, or where what is there is not of the type asked for.
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!cache.TryGetValue(path, out asset))
            {
                asset = Read(path);
                cache[path] = asset;
            }
            // The cache is keyed by path alone, and Read keeps only the first file whose name
            // matches. So when a sound and an image share a name, only that first file is ever
            // considered and a request for the other type gives null; Unity instead returns the
            // asset of the requested type.
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Read(string path)
        {
            if (Root == null)
            {
                return null;
            }
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full))
                {
                    continue;
                }
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".layout")
                {
                    return Layout.Build(File.ReadAllText(file), true);
                }
                string name = Path.GetFileName(full);
                if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
                {
                    return new AudioClip { name = name };
                }
                return new Texture2D { name = name };
            }
            return null;
        }
    }

    // The plain text layout form. One object a line, indented one tab (or two spaces) under its
    // parent: NAME [tag=.. layer=.. active=.. position=x,y,z rotation=x,y,z scale=x,y,z]
    // followed by any number of " : Component field=value ..." parts. Values with spaces are
    // quoted; a list is comma separated; a field of an asset type takes a Resources path.
    internal static class Layout
    {
        internal static GameObject Build(string text, bool asset)
        {
            bool wasLoading = Engine.loadingAssets;
            Engine.loadingAssets = asset;
            try
            {
                GameObject first = null;
                List<GameObject> stack = new List<GameObject>();
                foreach (string raw in text.Split('\n'))
                {
                    string line = raw.TrimEnd('\r');
                    string body = line.TrimStart('\t', ' ');
                    if (body.Length == 0 || body.StartsWith("#"))
                    {
                        continue;
                    }
                    string indent = line.Substring(0, line.Length - body.Length);
                    int level = indent.Replace("  ", "\t").Length;
                    List<string> tokens = Tokenize(body);
                    GameObject go = new GameObject(tokens[0]);
                    if (level > 0)
                    {
                        go.transform.SetParentLocal(stack[level - 1].transform);
                    }
                    else if (first == null)
                    {
                        first = go;
                    }
                    stack.RemoveRange(Math.Min(level, stack.Count), stack.Count - Math.Min(level, stack.Count));
                    stack.Add(go);
                    object target = go;
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        if (tokens[i] == ":")
                        {
                            target = go.AddComponent(Engine.FindType(tokens[++i]));
                            continue;
                        }
                        int eq = tokens[i].IndexOf('=');
                        string key = tokens[i].Substring(0, eq);
                        string value = tokens[i].Substring(eq + 1);
                        if (ReferenceEquals(target, go))
                        {
                            SetObjectProperty(go, key, value);
                        }
                        else
                        {
                            SetMember(target, key, value);
                        }
                    }
                }
                if (asset && first != null)
                {
                    first.isAsset = true;
                }
                return first;
            }
            finally
            {
                Engine.loadingAssets = wasLoading;
            }
        }

        static List<string> Tokenize(string body)
        {
            List<string> tokens = new List<string>();
            System.Text.StringBuilder current = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char ch in body)
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (current.Length > 0)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                    }
                }
                else
                {
                    current.Append(ch);
                }
            }
            if (current.Length > 0)
            {
                tokens.Add(current.ToString());
            }
            return tokens;
        }

        static void SetObjectProperty(GameObject go, string key, string value)
        {
            switch (key)
            {
                case "tag": go.tag = value; break;
                case "layer": go.layer = int.Parse(value, CultureInfo.InvariantCulture); break;
                case "active": go.activeSelf = bool.Parse(value); break;
                case "position": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3)); break;
                case "rotation": go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3)); break;
                case "scale": go.transform.localScale = (Vector3)Convert(value, typeof(Vector3)); break;
                default: throw new ArgumentException("Unknown object property " + key);
            }
        }

        internal static void SetMember(object target, string key, string value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return;
                }
                PropertyInfo p = t.GetProperty(key, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType));
                    return;
                }
            }
            throw new ArgumentException("No member " + key + " on " + target.GetType().Name);
        }

        static object Convert(string value, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return value;
            if (type == typeof(int)) return int.Parse(value, inv);
            if (type == typeof(float)) return float.Parse(value, inv);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(string[])) return value.Split(',');
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
            float[] n = Array.ConvertAll(value.Split(','), s => float.Parse(s, inv));
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
            throw new ArgumentException("Cannot read a " + type.Name + " from " + value);
        }
    }
}
