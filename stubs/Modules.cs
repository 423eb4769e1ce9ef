// Stand-in for the rest of UnityEngine that the scripts use: rendering, animation, camera,
// audio, input, time, saved preferences, logging and gizmos. Nothing is drawn or heard: what the
// scripts set is kept for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class LineRenderer : Renderer
    {
        // Each renderer owns its material, as Unity's material property gives it.
        public Material material = new Material();
        public readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    // Plays no clips: it keeps the bools and the triggers in the order they were set.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    // An orthographic camera on a 1920 by 1080 screen that shows 10 units from top to bottom,
    // centred on the camera.
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 108f;
        private static readonly Vector3 screenCentre = new Vector3(960f, 540f);

        public static Camera main
        {
            get
            {
                GameObject tagged = Host.objects.Find(o => o.activeInHierarchy && o.CompareTag("MainCamera") && o.GetComponent<Camera>());
                return tagged?.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 screen = (position - transform.position) * PixelsPerUnit + screenCentre;
            return new Vector3(screen.x, screen.y, position.z - transform.position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 world = (position - screenCentre) * (1f / PixelsPerUnit) + transform.position;
            return new Vector3(world.x, world.y, position.z + transform.position.z);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioClip clip;
        public float volume = 1f;
        // Counts the starts, so a restarted clip can be told from one that kept playing.
        public int plays;

        public void Play()
        {
            plays++;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    // What the host pressed is down for the one frame after it (Host.PressButton and the like).
    public static class Input
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains("key " + key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains("mouse " + button);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public static class Time
    {
        // Kept as a double so timers that add up many frames do not drift.
        internal static double now;
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        // Records the request: the host decides what quitting means.
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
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
            Console.WriteLine("Error: " + message);
        }
    }

    // Kept in memory only: nothing is saved between runs.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static void SetFloat(string key, float value)
        {
            floats[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void DeleteAll()
        {
            floats.Clear();
        }
    }

    // Records each line with the colour it was drawn in.
    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            lines.Add((from, to, color));
        }
    }
}
