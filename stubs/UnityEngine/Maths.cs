// Stand-in for the Unity engine: the maths types that the library calls, computed for real.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector2, whose == and != use a small tolerance, this struct has no equality
    /// operators, so == does not compile and Equals compares fields with no tolerance.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float p_x, float p_y)
        {
            x = p_x;
            y = p_y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public float sqrMagnitude => x * x + y * y;

        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x + p_b.x, p_a.y + p_b.y);
        public static Vector2 operator -(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x - p_b.x, p_a.y - p_b.y);
        public static Vector2 operator *(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x * p_b.x, p_a.y * p_b.y);
        public static Vector2 operator /(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x / p_b.x, p_a.y / p_b.y);
        public static implicit operator Vector3(Vector2 p_vector) => new Vector3(p_vector.x, p_vector.y, 0f);
    }

    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int p_x, int p_y)
        {
            x = p_x;
            y = p_y;
        }
    }

    /// <summary>
    /// Unity's approximate == and != are missing here too, as they are for Vector2.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float p_x, float p_y, float p_z)
        {
            x = p_x;
            y = p_y;
            z = p_z;
        }

        public Vector3(float p_x, float p_y) : this(p_x, p_y, 0f)
        {
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        // Too short a vector normalizes to zero rather than to NaN.
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public void Normalize()
        {
            this = normalized;
        }

        public static float Dot(Vector3 p_a, Vector3 p_b) => p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z;

        public static float Angle(Vector3 p_from, Vector3 p_to)
        {
            float l_lengths = p_from.magnitude * p_to.magnitude;
            if (l_lengths < 1e-10f)
                return 0f;

            return (float)Math.Acos(Math.Max(-1f, Math.Min(1f, Dot(p_from, p_to) / l_lengths))) * Mathf.Rad2Deg;
        }

        public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) => p_a + (p_b - p_a) * Math.Max(0f, Math.Min(1f, p_t));
        public static float Distance(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude;

        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
        public static Vector3 operator *(Vector3 p_a, float p_d) => new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>
    /// Unity's Quaternion compares by dot product for ==; this struct has no equality operators.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_x, float p_y, float p_z, float p_w)
        {
            x = p_x;
            y = p_y;
            z = p_z;
            w = p_w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
        {
            Vector3 l_axis = p_axis.normalized;
            float l_half = p_angle * Mathf.Deg2Rad / 2f;
            float l_sin = Mathf.Sin(l_half);
            return new Quaternion(l_axis.x * l_sin, l_axis.y * l_sin, l_axis.z * l_sin, Mathf.Cos(l_half));
        }

        /// <summary>
        /// Rotates about z, then x, then y, all in degrees.
        /// </summary>
        public static Quaternion Euler(float p_x, float p_y, float p_z)
        {
            return AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
        }

        /// <summary>
        /// The angles that Euler turns back into this rotation, each in 0..360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Entries of the rotation matrix Ry * Rx * Rz that isolate each angle.
                float l_m12 = 2f * (y * z - w * x);
                float l_m02 = 2f * (x * z + w * y);
                float l_m22 = 1f - 2f * (x * x + y * y);
                float l_m10 = 2f * (x * y + w * z);
                float l_m11 = 1f - 2f * (x * x + z * z);
                float l_x = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, -l_m12))) * Mathf.Rad2Deg;
                float l_y = Mathf.Atan2(l_m02, l_m22) * Mathf.Rad2Deg;
                float l_z = Mathf.Atan2(l_m10, l_m11) * Mathf.Rad2Deg;
                return new Vector3(Mathf.Repeat(l_x, 360f), Mathf.Repeat(l_y, 360f), Mathf.Repeat(l_z, 360f));
            }
        }

        /// <summary>
        /// Unity exposes this as the public static Quaternion.Inverse; the conjugate used here
        /// undoes a rotation only when the quaternion has unit length.
        /// </summary>
        internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion p_a, Quaternion p_b)
        {
            return new Quaternion(
                p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
                p_a.w * p_b.y - p_a.x * p_b.z + p_a.y * p_b.w + p_a.z * p_b.x,
                p_a.w * p_b.z + p_a.x * p_b.y - p_a.y * p_b.x + p_a.z * p_b.w,
                p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);
        }

        public static Vector3 operator *(Quaternion p_rotation, Vector3 p_point)
        {
            // v + 2w(q x v) + 2q x (q x v), with q the vector part.
            var l_q = new Vector3(p_rotation.x, p_rotation.y, p_rotation.z);
            Vector3 l_t = Cross(l_q, p_point) * 2f;
            return p_point + l_t * p_rotation.w + Cross(l_q, l_t);
        }

        static Vector3 Cross(Vector3 p_a, Vector3 p_b)
        {
            return new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sqrt(float p_f) => (float)Math.Sqrt(p_f);
        public static float Sin(float p_f) => (float)Math.Sin(p_f);
        public static float Cos(float p_f) => (float)Math.Cos(p_f);
        public static float Acos(float p_f) => (float)Math.Acos(p_f);
        public static float Atan2(float p_y, float p_x) => (float)Math.Atan2(p_y, p_x);
        public static int CeilToInt(float p_f) => (int)Math.Ceiling(p_f);

        /// <summary>
        /// Wraps p_t into 0..p_length.
        /// </summary>
        public static float Repeat(float p_t, float p_length)
        {
            return Math.Max(0f, Math.Min(p_length, p_t - (float)Math.Floor(p_t / p_length) * p_length));
        }
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        public static float value => (float)_random.NextDouble();

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float p_min, float p_max) => p_min + (p_max - p_min) * value;

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int p_min, int p_max) => _random.Next(p_min, p_max);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float p_r, float p_g, float p_b, float p_a)
        {
            r = p_r;
            g = p_g;
            b = p_b;
            a = p_a;
        }

        public static implicit operator Color32(Color p_color)
        {
            return new Color32(ToByte(p_color.r), ToByte(p_color.g), ToByte(p_color.b), ToByte(p_color.a));
        }

        static byte ToByte(float p_channel) => (byte)Math.Round(Math.Max(0f, Math.Min(1f, p_channel)) * 255f);
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte p_r, byte p_g, byte p_b, byte p_a)
        {
            r = p_r;
            g = p_g;
            b = p_b;
            a = p_a;
        }
    }
}
