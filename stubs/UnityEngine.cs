// Stand-in for the Unity engine: only the UnityEngine members that the scripts call. It runs scripts
// the way Unity does (Awake, Start, Update, coroutines, scene loading); nothing is rendered or played.
// Engine.RunFrame() runs one frame in Unity's place.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static List<AsyncOperation> loadings = new List<AsyncOperation>();
        internal static string activeScene = "";

        /// <summary>
        /// One frame: scene loading, then Start and Update of each live component, then the coroutines
        /// that were waiting when the frame began.
        /// </summary>
        public static void RunFrame()
        {
            var waiting = coroutines.ToArray();
            Time.time += Time.deltaTime;

            foreach (AsyncOperation loading in loadings.ToArray())
            {
                // Each frame adds 0.25 to progress up to 0.9, so a load goes 0.25, 0.5, 0.75, 0.9
                // and activates on the frame after reaching 0.9.
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                {
                    foreach (GameObject obj in objects.ToArray())
                    {
                        if (!obj.keep)
                        {
                            Destroy(obj);
                        }
                    }
                    activeScene = loading.sceneName;
                    loading.isDone = true;
                    loadings.Remove(loading);
                }
                else
                {
                    loading.progress = Math.Min(loading.progress + 0.25f, 0.9f);
                }
            }

            foreach (Component component in objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToArray())
            {
                if (component && component.awoken)
                {
                    if (!component.started)
                    {
                        component.started = true;
                        Call(component, "Start");
                    }
                    Call(component, "Update");
                }
            }

            foreach (var coroutine in waiting)
            {
                // Only a destroyed owner ends a coroutine here. Unity also stops an object's
                // coroutines when it is deactivated.
                if (!coroutine.Key)
                {
                    coroutines.Remove(coroutine);
                }
                else if (!IsWaiting(coroutine.Value.Current))
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and stops all coroutines and scene loads.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Destroy(obj);
            }
            coroutines.Clear();
            loadings.Clear();
            activeScene = "";
        }

        internal static void Step(KeyValuePair<MonoBehaviour, IEnumerator> coroutine)
        {
            if (!coroutine.Value.MoveNext())
            {
                coroutines.Remove(coroutine);
            }
        }

        static bool IsWaiting(object instruction)
        {
            if (instruction is WaitForSeconds wait)
            {
                return Time.time < wait.until;
            }
            // Only a pending WaitForSeconds or an unfinished WWW holds a coroutine here. Any other
            // yielded value, including an AsyncOperation or another IEnumerator, resumes it next
            // frame, whereas Unity waits for those to finish.
            return instruction is WWW www && !www.isDone;
        }

        internal static void Call(Component component, string message)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
        }

        internal static void Awake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
        }

        static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
        }
    }

    public class Object
    {
        internal bool destroyed;
        public string name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object FindObjectOfType(Type type)
        {
            // Inactive objects are searched too, unlike Unity's FindObjectOfType, which returns
            // only active objects.
            return Engine.objects.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// The target is cast to GameObject, so passing a component throws here, whereas Unity
        /// keeps the component's game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject()
        {
            name = "New Game Object";
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Awake of the components runs at the first activation, as when Unity loads a scene.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                components.ToList().ForEach(Engine.Awake);
            }
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (activeSelf)
            {
                Engine.Awake(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            var children = Engine.objects.Where(o => o != gameObject && o.transform.IsChildOf(transform));
            return gameObject.components.Concat(children.SelectMany(o => o.components)).OfType<T>().FirstOrDefault();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine);
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        private Vector3 eulerAngles;

        /// <summary>
        /// Read back within 0..360, as Unity does.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
        }

        public bool IsChildOf(Transform ancestor)
        {
            for (Transform t = this; t != null; t = t.parent)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        static float Wrap(float angle)
        {
            return (angle % 360f + 360f) % 360f;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture2D : Object
    {
        static readonly byte[] pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the PNG's size from its IHDR chunk; no pixels are decoded.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(pngSignature))
            {
                return false;
            }
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the build: .png as Texture2D, .wav as AudioClip,
    /// .txt and .json as TextAsset, anything else (prefabs) as a plain asset.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".png":
                    Texture2D texture = new Texture2D(0, 0);
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = texture;
                    break;
                case ".wav":
                    asset = new AudioClip();
                    break;
                case ".txt":
                case ".json":
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
                default:
                    asset = new Object();
                    break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    /// <summary>
    /// Keeps its values in a file under Application.persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (file != loadedFrom)
            {
                loadedFrom = file;
                values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// A real download: http through HttpClient, file:// URLs from the disk.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            download = Fetch(url);
        }

        static async Task<byte[]> Fetch(string url)
        {
            return url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : await client.GetByteArrayAsync(url);
        }

        public bool isDone { get { return download.IsCompleted; } }
        public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(2, 2);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void Dispose()
        {
        }
    }

    public class WaitForSeconds
    {
        internal float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws when min is greater than max. Unity's Mathf.Clamp does not throw.
            return Math.Clamp(value, min, max);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // Next(n) is at most n - 1, so dividing by n - 1 reaches both bounds.
            return minInclusive + (maxInclusive - minInclusive) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 here. Unity throws for an axis that is not set
            // up.
            axes.TryGetValue(axisName, out float value);
            return value;
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public enum SystemLanguage
    {
        English,
        Korean,
        Unknown
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string identifier;
        public static string persistentDataPath;

        /// <summary>
        /// The machine's culture stands for the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.GetCultureInfo(CultureInfo.CurrentCulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(language, out SystemLanguage result) ? result : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, not a measured frame time. Time.time advances only in RunFrame, by this
        /// amount each frame.
        /// </summary>
        public static readonly float deltaTime = 1f / 30f;
        internal static float time;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Any name is accepted. Unity reports an error and returns null for a scene that is
            // not in the build.
            AsyncOperation loading = new AsyncOperation { sceneName = sceneName };
            Engine.loadings.Add(loading);
            return loading;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
