// Stand-in for the Unity engine: its value types, time, input, logging and attributes.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 gap = target - current;
            float distance = gap.magnitude;
            return distance <= maxDistanceDelta ? target : current + gap * (maxDistanceDelta / distance);
        }

        /// <summary>
        /// Trailing zeros are dropped here, so (1, 0, 0) prints as "(1, 0, 0)", while Unity prints
        /// a fixed number of decimals for each part.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(N.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        N.Quaternion Value => new N.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Degrees about z, the one axis a 2D game turns on.</summary>
        public Vector3 eulerAngles => new Vector3(0, 0, (MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z)) * Mathf.Rad2Deg + 360f) % 360f);

        public static Quaternion Euler(Vector3 euler) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));
        public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Value));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.Value, b.Value, Mathf.Clamp01(t)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Normalize(N.Quaternion.Lerp(a.Value, b.Value, Mathf.Clamp01(t))));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Value * b.Value);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Value);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
        /// Mathf.Clamp returns a value without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// NextDouble is below 1, so max itself is never returned, while Unity's float Range may
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, time, timeSinceLevelLoad;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        Escape,
        R
    }

    /// <summary>Keys and the mouse button as the start program sets them for a frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), heldKeys = new HashSet<KeyCode>();
        static bool held, released;

        public static void Press(KeyCode key) => down.Add(key);

        /// <summary>Holds the key down from this frame on, or lets it go.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
            {
                heldKeys.Remove(key);
            }
            else if (heldKeys.Add(key))
            {
                down.Add(key);
            }
        }

        public static void SetMouse(bool pressed)
        {
            released = held && !pressed;
            held = pressed;
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key) || heldKeys.Contains(key);
        /// <summary>
        /// The button number is ignored, so the left, right and middle buttons all report the one
        /// mouse state, unlike Unity, which tracks each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => released;

        internal static void EndFrame()
        {
            down.Clear();
            released = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
