// Stand-in for the Unity engine: time, input, sound, sprites, settings and the other small
// parts that the scripts call. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;

        public static float deltaTime
        {
            get { return Engine.frameTime * timeScale; }
        }
    }

    /// <summary>
    /// The pointer, set by the start: one button, in world units.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held;
        internal static bool up;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main = new Camera();

        /// <summary>
        /// The screen is in world units here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static event Action quitting;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Read from PlayerPrefs.txt in the working directory (KEY=VALUE a line) when first used;
    /// Save writes them all back.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> _ints;

        static Dictionary<string, int> Ints
        {
            get
            {
                if (_ints == null)
                {
                    _ints = new Dictionary<string, int>();
                    foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
                    {
                        string[] pair = line.Split('=');
                        if (pair.Length == 2 && int.TryParse(pair[1], out int value))
                        {
                            _ints[pair[0].Trim()] = value;
                        }
                    }
                }
                return _ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static void DeleteAll()
        {
            _ints = new Dictionary<string, int>();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Ints.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from Resources/ beside the program (.json or .txt), or null.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
            }
            return null;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// The layer names, as the project's settings name them; the start adds its own.
        /// </summary>
        public static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }

    /// <summary>
    /// A blank sprite with a size in world units.
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public Bounds bounds
        {
            get { return new Bounds { size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0f) }; }
        }
    }

    public class MeshRenderer : Component
    {
        public int sortingOrder;
    }

    /// <summary>
    /// Plays one clip of clipLength seconds from each enable, and calls clipEvent at its end, as
    /// an animation event would.
    /// </summary>
    public class Animator : Behaviour
    {
        public float clipLength = 1f;
        public string clipEvent;
        float _time;

        void OnEnable()
        {
            _time = 0f;
        }

        internal void Tick(float dt)
        {
            bool due = _time < clipLength;
            _time += dt;
            if (due && _time >= clipLength && clipEvent != null)
            {
                gameObject.SendMessage(clipEvent);
            }
        }
    }

    /// <summary>
    /// Plays nothing; it remembers that it played, and writes so when it could be heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            if (!AudioListener.pause && enabled)
            {
                Console.WriteLine("plays " + name);
            }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
