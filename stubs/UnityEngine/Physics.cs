// Stand-in for the Unity engine: an orthographic camera and raycasts against sphere colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        /// <summary>
        /// The first camera whose object is tagged "MainCamera", or null.
        /// </summary>
        public static Camera main => Component.All.OfType<Camera>().FirstOrDefault(p_camera => p_camera.gameObject.tag == "MainCamera");

        /// <summary>
        /// Orthographic, one world unit a pixel: screen (0, 0) lies on the camera's position and
        /// the ray runs along its forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p_position)
        {
            return new Ray(transform.position + transform.right * p_position.x + transform.up * p_position.y, transform.forward);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 p_origin, Vector3 p_direction)
        {
            origin = p_origin;
            direction = p_direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// The stand-in's one shape, centred on its transform's position.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal bool Raycast(Ray p_ray, float p_maxDistance, out RaycastHit p_hit)
        {
            p_hit = default;
            Vector3 l_toCentre = transform.position - p_ray.origin;
            float l_along = Vector3.Dot(l_toCentre, p_ray.direction);
            float l_halfChordSquared = radius * radius - (Vector3.Dot(l_toCentre, l_toCentre) - l_along * l_along);
            if (l_halfChordSquared < 0f)
                return false;

            // Only the entry point counts: a ray that starts inside the sphere does not hit it.
            float l_distance = l_along - Mathf.Sqrt(l_halfChordSquared);
            if (l_distance < 0f || l_distance > p_maxDistance)
                return false;

            p_hit = new RaycastHit { point = p_ray.origin + p_ray.direction * l_distance, distance = l_distance, collider = this };
            return true;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask p_mask) => p_mask.value;
        public static implicit operator LayerMask(int p_value) => new LayerMask { value = p_value };
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit whose object's layer is in p_layerMask.
        /// </summary>
        public static bool Raycast(Ray p_ray, out RaycastHit p_hitInfo, float p_maxDistance, int p_layerMask)
        {
            p_hitInfo = Hits(p_ray, p_maxDistance)
                .Where(p_hit => (p_layerMask & (1 << p_hit.collider.gameObject.layer)) != 0)
                .OrderBy(p_hit => p_hit.distance)
                .FirstOrDefault();
            return p_hitInfo.collider != null;
        }

        /// <summary>
        /// Every hit on any layer, in no particular order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray p_ray, float p_maxDistance) => Hits(p_ray, p_maxDistance).ToArray();

        static IEnumerable<RaycastHit> Hits(Ray p_ray, float p_maxDistance)
        {
            foreach (SphereCollider l_collider in Component.All.OfType<SphereCollider>())
            {
                if (l_collider.Raycast(p_ray, p_maxDistance, out RaycastHit l_hit))
                    yield return l_hit;
            }
        }
    }
}
