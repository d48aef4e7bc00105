/*
 * Static helpers and extension methods: a median over any sequence, random picks and inclusive
 * checks on min–max ranges stored in Vector2Int or Vector2, angle and direction conversions,
 * circle, arc and cone tests between transforms, ground-plane (XZ) conversions and bit packing.
 * The methods keep no state. IsInsideArc calls IsInsideCircle and reads the yaw of Camera.main, so
 * a main camera must exist when it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.Utility
{
    public static class MathUtils
    {
        #region METHODS
        public static double? Median<TColl, TValue>(this IEnumerable<TColl> source, Func<TColl, TValue> selector)
        {
            // Projects each element through the selector and takes the median of the projected
            // values.
            return Median<TValue>(source.Select(selector));
        }

        public static double? Median<T>(this IEnumerable<T> source)
        {
            // For nullable element types, nulls are dropped before counting, so they take no part
            // in the median.
            if (Nullable.GetUnderlyingType(typeof(T)) != null)
                source = source.Where(x => x != null);

            int l_count = source.Count();
            // Returns null for an empty sequence, or one that held only nulls, rather than
            // throwing.
            if (l_count == 0)
                return null;

            source = source.OrderBy(n => n);

            int l_middle = l_count / 2;
            // Even count averages the two middle values: {3,1,2,4} sorts to 1,2,3,4, middle is 2,
            // so (2+3)/2 = 2.5. Odd count {5,1,3} takes index 1, giving 3.
            if (l_count % 2 == 0)
                return (Convert.ToDouble(source.ElementAt(l_middle - 1)) + Convert.ToDouble(source.ElementAt(l_middle))) / 2d;

            return Convert.ToDouble(source.ElementAt(l_middle));
        }

        public static int GetWithinRange(this Vector2Int p_vector)
        {
            // Unity's integer Random.Range excludes its maximum, so the +1 makes y a possible
            // result as well.
            return UnityEngine.Random.Range(p_vector.x, p_vector.y + 1);
        }

        public static bool IsWithinRange(this Vector2Int p_vector, int p_unit)
        {
            return p_unit >= p_vector.x && p_unit <= p_vector.y;
        }

        public static float GetWithinRange(this Vector2 p_vector)
        {
            // The float overload of Random.Range includes both ends.
            return UnityEngine.Random.Range(p_vector.x, p_vector.y);
        }

        public static bool IsWithinRange(this Vector2 p_vector, float p_unit)
        {
            return p_unit >= p_vector.x && p_unit <= p_vector.y;
        }

        public static float DistanceSquared(this Vector3 p_vectorA, Vector3 p_vectorB)
        {
            float l_dx = p_vectorA.x - p_vectorB.x;
            float l_dy = p_vectorA.y - p_vectorB.y;
            float l_dz = p_vectorA.z - p_vectorB.z;
            return l_dx * l_dx + l_dy * l_dy + l_dz * l_dz;
        }

        public static float NormalizeValue(float x, float min, float max)
        {
            // Results are clamped to 0..1. When min equals max there is no division by zero: x is
            // either at most min or at least max. Example: x=15, min=10, max=20 gives 0.5.
            if (x <= min)
                return 0f;

            if (x >= max)
                return 1f;

            return (x - min) / (max - min);
        }

        public static Vector3 GetRandomPointInRing(float p_outRadius, float p_inRadius)
        {
            float l_angle = UnityEngine.Random.Range(0f, 1f) * 2f * Mathf.PI;
            float l_outSquared = p_outRadius * p_outRadius;
            float l_inSquared = p_inRadius * p_inRadius;
            // Taking the square root of a uniform value between inRadius² and outRadius² spreads
            // points evenly over the ring's area. Example: in=1, out=3, random 0.5 gives sqrt(5) ≈
            // 2.24.
            float l_distance = Mathf.Sqrt(UnityEngine.Random.Range(0f, 1f) * (l_outSquared - l_inSquared) + l_inSquared);
            float l_x = l_distance * Mathf.Cos(l_angle);
            float l_z = l_distance * Mathf.Sin(l_angle);
            // The point lies on the XZ plane with y = 0.
            return new Vector3(l_x, 0f, l_z);
        }

        public static Vector3 GetVectorFromAngle(float p_angle)
        {
            float l_radians = p_angle * Mathf.Deg2Rad;
            // Angle is in degrees on the XY plane: 0 gives (1,0,0), and 90 gives (0,1,0).
            return new Vector3(Mathf.Cos(l_radians), Mathf.Sin(l_radians));
        }

        public static float GetAngleFromVectorFloat(Vector3 p_dir)
        {
            p_dir = p_dir.normalized;
            float l_angle = Mathf.Atan2(p_dir.y, p_dir.x) * Mathf.Rad2Deg;
            // Shifts Atan2's -180..180 range to 0..360: a direction of (0,-1) gives -90, which
            // becomes 270.
            if (l_angle < 0f)
                l_angle += 360f;

            return l_angle;
        }

        public static bool IsInsideCircle(Transform p_center, Transform p_target, float p_radius)
        {
            return Vector3.Distance(p_center.position, p_target.position) <= p_radius;
        }

        public static float GetAngleBetweenVectors(ref Vector3 p_a, ref Vector3 p_b)
        {
            // Only x and z are used, and the result is in degrees from 0 to 180. Example:
            // a=(1,0,0) and b=(0,5,1) have an XZ dot product of 0, so the result is 90.
            return Mathf.Acos((p_a.x * p_b.x + p_a.z * p_b.z) / (Mathf.Sqrt(p_a.x * p_a.x + p_a.z * p_a.z) * Mathf.Sqrt(p_b.x * p_b.x + p_b.z * p_b.z))) * Mathf.Rad2Deg;
        }

        public static bool IsInsideArc(Transform p_subject, Transform p_target, Vector3 p_dir, float p_radius, int p_angle)
        {
            Vector3 l_toTarget = p_target.position - p_subject.position;
            if (!IsInsideCircle(p_subject, p_target, p_radius))
                return false;

            // The yaw of p_dir is measured from world forward and offset by the main camera's yaw,
            // so p_dir is read relative to the camera.
            float l_yaw = Mathf.Atan2(p_dir.x, p_dir.z) * Mathf.Rad2Deg + Camera.main.transform.eulerAngles.y;
            Vector3 l_forward = Quaternion.Euler(0f, l_yaw, 0f) * Vector3.forward;
            l_toTarget.Normalize();
            Vector3 l_edge = Quaternion.AngleAxis(p_angle / 2f, Vector3.up) * l_forward;
            float l_targetDot = Vector3.Dot(l_forward, l_toTarget);
            float l_edgeDot = Vector3.Dot(l_forward, l_edge);
            // The edge vector sits half the arc's angle away from forward, so a larger dot product
            // means the target lies within that half angle. For a 90 arc the edge dot is cos 45 ≈
            // 0.707.
            return l_targetDot > l_edgeDot;
        }

        public static bool IsInsideCone(Transform p_origin, Transform p_target, float p_radius, float p_angle)
        {
            Vector3 l_local = p_origin.InverseTransformPoint(p_target.position);
            if (l_local.magnitude > p_radius)
                return false;

            float l_angle = Mathf.Atan2(l_local.z, l_local.x) * Mathf.Rad2Deg + 90f;
            // After the +90 offset and this wrap, local forward maps to 0, local right to -90,
            // local left to 90 and local behind to -180.
            l_angle = Mathf.Repeat(l_angle + 360f, 360f) - 180f;
            float l_halfAngle = p_angle / 2f;
            return l_angle >= -l_halfAngle && l_angle <= l_halfAngle;
        }

        public static Vector3 CalculateRelativePositionTo(Transform p_transform, Transform p_subject, Vector3 p_offset)
        {
            Vector3 l_origin = p_subject.position + p_offset;
            Vector3 l_delta = p_transform.position - l_origin;
            // Expresses the offset from the shifted origin along the subject's right, up and
            // forward axes.
            Vector3 l_relative = new Vector3(Vector3.Dot(l_delta, p_subject.right), Vector3.Dot(l_delta, p_subject.up), Vector3.Dot(l_delta, p_subject.forward));
            l_relative.x /= p_subject.lossyScale.x;
            l_relative.y /= p_subject.lossyScale.y;
            l_relative.z /= p_subject.lossyScale.z;
            return l_origin - l_relative;
        }

        public static Vector2 ToVector2(this Vector3 p_vector3)
        {
            // Drops y and maps z into the Vector2's y, which suits ground-plane math.
            return new Vector2(p_vector3.x, p_vector3.z);
        }

        public static Vector3 ToXZ(this Vector2 p_vector2)
        {
            return new Vector3(p_vector2.x, 0f, p_vector2.y);
        }

        public static Vector3 ClampAngle(this Vector3 p_vector, Vector3 p_normal, float p_maxAngle, float p_magnitude = float.NaN)
        {
            float l_angle = Vector3.Angle(p_normal, p_vector);
            if (l_angle > p_maxAngle)
            {
                // NaN is the default for the magnitude, and it means the vector's own length is
                // used.
                if (float.IsNaN(p_magnitude))
                    p_magnitude = p_vector.magnitude;

                // Example: an angle of 90 with a max of 45 gives a ratio of 0.5.
                float l_ratio = p_maxAngle / l_angle;
                p_vector = Vector3.Lerp(p_normal.normalized * p_magnitude * l_ratio, p_vector, l_ratio);
            }

            return p_vector;
        }

        public static byte CombineToByte(bool[] p_array)
        {
            if (p_array.Length > 8)
            {
                Debug.LogError("Bool array length is bigger than 8! Resizing to 8!");
                // Only the local copy is resized, so the caller's array stays unchanged and
                // elements past index 7 are ignored.
                Array.Resize(ref p_array, 8);
            }

            byte l_result = 0;
            for (byte i = 0; i < p_array.Length; i++)
            {
                if (p_array[i])
                    l_result |= (byte)(1 << (7 - i));
            }

            return l_result;
        }

        public static ulong CombineToUlong(uint a, uint b)
        {
            // a fills the high 32 bits and b the low 32 bits: a=1, b=2 gives 4294967298.
            return (ulong)a << 32 | b;
        }
        #endregion
    }
}
