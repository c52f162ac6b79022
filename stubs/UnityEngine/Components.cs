// Stand-in for the Unity engine's settings, saved values, input and the components that only hold
// state (lights, sound, renderers, the animator, the navigation agent and the UI). Only what the
// game's scripts and the console host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static float timeScale = 1;
    }

    /// <summary>
    /// Values kept in a text file, one key=value a line, so that they outlive the run.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Load()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        /// <summary>
        /// The scene is swapped at the end of the frame, through the host's scene builder.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.levelToLoad = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        /// <summary>
        /// For the host: the button is down in the next frame.
        /// </summary>
        public static void PressButton(string buttonName)
        {
            pressed.Add(buttonName);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }
    }

    public static class Screen
    {
        public static bool lockCursor;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static bool fog;
        public static float fogDensity;
    }

    public enum NetworkPeerType
    {
        Disconnected,
        Server,
        Client,
        Connecting
    }

    public struct NetworkPlayer
    {
    }

    /// <summary>
    /// The host sets these when a controller connects.
    /// </summary>
    public static class Network
    {
        public static NetworkPeerType peerType = NetworkPeerType.Disconnected;
        public static NetworkPlayer[] connections = new NetworkPlayer[0];
    }

    public class Light : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Renderer : Behaviour
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 1;
    }

    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    /// <summary>
    /// Moves its object toward the destination at speed units a second, each frame.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
    }

    public class InputField : MonoBehaviour
    {
    }
}
