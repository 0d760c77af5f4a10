// Stand-in for the Unity engine's time, input, screen, application, resources, rendering, sound
// and log: only the members that the game's scripts and the example host call. The host sets the
// clock, the input and the screen each frame; what a player would see or hear is printed as a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public enum KeyCode { Space, LeftControl, Escape, F1, F2, F3, F4 }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector3 position;
    }

    public static class Input
    {
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        /// <summary>Keys held down this frame, and keys released this frame.</summary>
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout = -2;
    }

    public static class Application
    {
        /// <summary>False: the scripts run as a player on a device.</summary>
        public static bool isEditor = false;
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
            Console.WriteLine("application quit");
        }
    }

    public class TextAsset
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.xml beside the program; null when there is none.</summary>
        public static object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public class TextMesh : Component
    {
        static List<TextMesh> changed_ = new List<TextMesh>();
        string text_ = string.Empty, shown_ = string.Empty;

        public string text
        {
            get { return text_; }
            set { text_ = value; changed_.Add(this); }
        }

        /// <summary>The host calls this at the end of each frame: prints each text that now reads otherwise.</summary>
        public static void ShowChanges()
        {
            foreach (TextMesh mesh in changed_)
            {
                if (mesh.shown_ != mesh.text_)
                {
                    mesh.shown_ = mesh.text_;
                    Console.WriteLine("[" + mesh.name + "] " + mesh.text_.TrimEnd('\n').Replace("\n", " | "));
                }
            }
            changed_.Clear();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Texture2D
    {
    }

    public static class GUI
    {
        public static Matrix4x4 matrix;

        public static void DrawTexture(Rect position, Texture2D image)
        {
            Console.WriteLine("draw: " + position);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }
}
