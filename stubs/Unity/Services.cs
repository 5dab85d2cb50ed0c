// Stand-in for the Unity engine's services: PlayerPrefs (a JSON file), JsonUtility, Application,
// Resources, the device, and the components the scripts use (sprites, sound, animator, 2D contacts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in a JSON file: PLAYERPREFS names it, else PlayerPrefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json";

        static Dictionary<string, object> Prefs => prefs ??= !File.Exists(FilePath) ? new Dictionary<string, object>()
            : JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                .ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetSingle() : p.Value.GetString());

        public static void SetString(string key, string value) => Prefs[key] = value;
        public static string GetString(string key) => Prefs.TryGetValue(key, out object value) && value is string s ? s : "";
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object value) && value is float f ? f : 0f;

        /// <summary>
        /// Nothing reaches the file until Save is called, and Application.Quit in this stub does
        /// not call it, whereas Unity also writes its preferences when the application quits.
        /// </summary>
        public static void Save()
        {
            if (prefs != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
            }
        }

        internal static void Reload() => prefs = null;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties but skips
        /// private fields marked SerializeField, whereas Unity's JsonUtility writes public and
        /// SerializeField fields and never properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Both values are fixed here, so code that checks for another platform or for a missing
        /// connection never takes that branch, while Unity reports the running device and its
        /// actual network state.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            // Quit only prints and sets UnityPlayer.Quitting, whereas Unity ends the application.
            Console.WriteLine("[quit]");
            UnityPlayer.Quitting = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The identifier is an MD5 hash of the machine name, so every run on one computer sees the
        /// same value, while Unity takes it from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[vibrate]");
    }

    public static class TouchScreenKeyboard
    {
        public static bool hideInput;
    }

    /// <summary>Each file in Resources/FOLDER beside the program is one asset, named as the file.</summary>
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder).OrderBy(f => f)
                .Select(f => (T)(Object)new Sprite(Path.GetFileNameWithoutExtension(f))).ToArray();
        }
    }

    /// <summary>Art and sound are named placeholders.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip?.name);
        public void Stop() => Console.WriteLine("[sound stops]");
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Canvas : Behaviour
    {
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>Two circles that come to touch send OnCollisionEnter2D to both objects, once per contact.</summary>
    static class Physics2D
    {
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Contacts()
        {
            // Only enabled circle colliders are checked, and no Rigidbody2D is needed for a
            // contact, whereas Unity sends collision messages only when at least one of the two
            // objects has a Rigidbody2D and also handles other collider shapes.
            CircleCollider2D[] live = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    Vector3 gap = live[i].transform.position - live[j].transform.position;
                    gap.z = 0;
                    if (gap.magnitude <= live[i].radius + live[j].radius && now.Add((live[i], live[j])) && !touching.Contains((live[i], live[j])))
                    {
                        Hit(live[i], live[j]);
                        Hit(live[j], live[i]);
                    }
                }
            }
            touching = now;
        }

        static void Hit(Component self, Component other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!self.destroyed && !other.destroyed)
                {
                    UnityPlayer.Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public readonly List<string> options = new List<string>();

        public void AddOptions(List<string> options) => this.options.AddRange(options);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>Scenes are built in code by the start program, which registers a builder per build index.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int current = -1;
        static readonly Queue<(int index, AsyncOperation operation, int frame)> pending = new Queue<(int, AsyncOperation, int)>();

        public static event Action<Scene> sceneUnloaded;

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;
        public static Scene GetActiveScene() => new Scene { buildIndex = current };
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation { progress = 0.9f };
            pending.Enqueue((sceneBuildIndex, operation, UnityPlayer.frameCount));
            return operation;
        }

        /// <summary>
        /// A load asked for in one frame is done at the end of the next, as Unity's take a while;
        /// loads asked for together are done one a frame, in turn.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending.TryPeek(out var next) && next.frame < UnityPlayer.frameCount)
            {
                (int index, AsyncOperation operation, _) = pending.Dequeue();
                if (current >= 0)
                {
                    sceneUnloaded?.Invoke(new Scene { buildIndex = current });
                }
                GameObject.all.Where(g => g.transform.parent == null && !g.persistent).ToList().ForEach(g => Object.Destroy(g));
                current = index;
                Time.timeSinceLevelLoad = 0f;
                Console.WriteLine($"-- scene {index} --");
                UnityPlayer.Build(scenes[index]);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        internal static void Reset()
        {
            current = -1;
            pending.Clear();
            sceneUnloaded = null;
        }
    }
}
