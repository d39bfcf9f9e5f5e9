// Stand-in of the Unity engine (UnityEngine), not the engine itself: only the members that the
// scripts, the OpenAI runtime and the example call, so that they build and run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Removes a component at once and ignores anything else, GameObjects included. Unity
        /// destroys GameObjects too and delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component) component.gameObject.components.Remove(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine on the main thread; a yielded WaitForSeconds waits that long.</summary>
        public async void StartCoroutine(IEnumerator routine)
        {
            // Runs synchronously up to the first WaitForSeconds. Any other yielded value, null
            // included, resumes at once, where Unity waits a frame. No Coroutine is returned,
            // unlike Unity.
            while (routine.MoveNext())
            {
                if (routine.Current is WaitForSeconds wait) await Task.Delay(TimeSpan.FromSeconds(wait.seconds));
            }
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = null)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here; in Unity a new GameObject gets a plain
            // Transform.
            transform = AddComponent<RectTransform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called, unlike Unity.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method of that name, private too, on each script of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList())
            {
                // A method name that no component has is skipped silently; Unity's default
                // SendMessage logs an error when nothing receives it.
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parent;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private byte[] pixels;

        /// <summary>As in Unity, the pixels of a new texture are undefined: they start blank.</summary>
        public Texture2D(int width, int height) => (this.width, this.height, pixels) = (width, height, new byte[width * height * 4]);

        /// <summary>Decodes a PNG or JPG; the texture takes the picture's own size.</summary>
        public bool LoadImage(byte[] data)
        {
            var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            (width, height, pixels) = (image.Width, image.Height, image.Data);
            // Always true here; Unity returns false for data it cannot load.
            return true;
        }

        public void Apply() { }

        /// <summary>Bilinear sample at u, v from 0 to 1, bottom left first, clamped at the edges.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = Math.Clamp(u * width - 0.5f, 0, width - 1), y = Math.Clamp(v * height - 0.5f, 0, height - 1);
            int x0 = (int)x, y0 = (int)y, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            float fx = x - x0, fy = y - y0;
            int bottomLeft = Index(x0, y0), bottomRight = Index(x1, y0), topLeft = Index(x0, y1), topRight = Index(x1, y1);
            var channels = new float[4];
            for (var i = 0; i < 4; i++)
            {
                channels[i] = ((pixels[bottomLeft + i] * (1 - fx) + pixels[bottomRight + i] * fx) * (1 - fy)
                    + (pixels[topLeft + i] * (1 - fx) + pixels[topRight + i] * fx) * fy) / 255f;
            }
            return new Color(channels[0], channels[1], channels[2], channels[3]);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int index = Index(x, y);
            var channels = new[] { color.r, color.g, color.b, color.a };
            for (var i = 0; i < 4; i++) pixels[index + i] = (byte)Math.Round(Math.Clamp(channels[i], 0, 1) * 255);
        }

        /// <summary>Rows are kept top first, as in the PNG; Unity counts y from the bottom.</summary>
        private int Index(int x, int y) => ((height - 1 - y) * width + x) * 4;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot arguments are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public static class Application
    {
        public static string persistentDataPath { get; } =
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "OpenAI", "persistentDataPath")).FullName;

        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";
        /// <summary>
        /// Values live only in memory for this process, unlike Unity's saved preferences.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Set by the host, which plays the device's frames.</summary>
    public static class Time
    {
        public static float deltaTime { get; set; }
    }

    /// <summary>Set by the host, which plays the device's touch screen.</summary>
    public static class Input
    {
        public static int touchCount { get; set; }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class CanvasRenderer : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
