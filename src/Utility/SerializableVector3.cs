/*
 * Holds x, y and z as public fields of a [Serializable] class and converts to and from Unity's
 * Vector3 and Vector2.
 */
using System;
using UnityEngine;

namespace ElleLia.Utility
{
    /// <summary>
    /// <para> A serializable container for Vector3 and Vector2 values.</para>
    /// </summary>
    [Serializable]
    public class SerializableVector3
    {
        public float x;
        public float y;
        public float z;

        public SerializableVector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// z is not assigned here and keeps its default of 0.
        /// </summary>
        public SerializableVector3(Vector2 vector)
        {
            x = vector.x;
            y = vector.y;
        }

        public SerializableVector3(Vector3 vector)
        {
            x = vector.x;
            y = vector.y;
            z = vector.z;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Drops z.
        /// </summary>
        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }
    }

}
