// Stand-in for Unity's value types and math: UnityEngine.Vector2, Vector3, Rect, Color, Mathf.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    /// <summary>
    /// A 3D vector.
    /// </summary>
    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// A rectangle.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }

        public float y { get; set; }

        public float width { get; set; }

        public float height { get; set; }

        public Vector2 position
        {
            get => new Vector2(x, y);
            set
            {
                x = value.x;
                y = value.y;
            }
        }
    }

    /// <summary>
    /// An RGBA colour.
    /// </summary>
    [Serializable]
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

        public static Color white => new Color(1, 1, 1);
    }

    /// <summary>
    /// Float math helpers.
    /// </summary>
    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1f : -1f;

        public static int Max(int a, int b) => Math.Max(a, b);

        /// <summary>
        /// Unlike Unity, whose Mathf.Max and Mathf.Min compare with &gt; and &lt; and so return b
        /// when a is NaN, this stub uses Math.Max and Math.Min (here and in the float Min below),
        /// which return NaN when either argument is NaN.
        /// </summary>
        public static float Max(float a, float b) => Math.Max(a, b);

        public static int Min(int a, int b) => Math.Min(a, b);

        public static float Min(float a, float b) => Math.Min(a, b);

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    }
}
