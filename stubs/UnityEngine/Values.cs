// Stand-in for the Unity engine: values, maths, time, input and screen as the game's scripts use them.
// The host (player/) sets the screen size; Engine sets each frame's time and keys.
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 back
        {
            get { return new Vector3(0, 0, -1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black
        {
            get { return new Color(0, 0, 0, 1); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return System.Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        public static int Clamp(int value, int min, int max)
        {
            return System.Math.Clamp(value, min, max);
        }

        public static int RoundToInt(float f)
        {
            return (int)System.Math.Round(f);
        }

        public static float Repeat(float t, float length)
        {
            return t - (float)System.Math.Floor(t / length) * length;
        }

        /// <summary>t is clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * System.Math.Clamp(t, 0, 1);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>Unity's values: a letter is its lower-case ASCII code.</summary>
    public enum KeyCode
    {
        Escape = 27,
        E = 'e',
        I = 'i',
        O = 'o',
        P = 'p',
        Q = 'q',
        R = 'r',
        U = 'u',
        W = 'w'
    }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];

        /// <summary>True in the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            // Each character the host read this frame counts as a press, so a key held down in the
            // terminal repeats as new presses, unlike Unity's GetKeyDown.
            return keys.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Set uncapped from the host's measured frame time; Unity limits deltaTime to
        /// Time.maximumDeltaTime.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields that the host sets; Unity's are read-only properties giving the window's
        /// size.
        /// </summary>
        public static int width;
        public static int height;
    }
}
