/*
 * Builds real scene objects and checks the mouse ray queries through the main camera, the UI
 * creation helpers and TransformReparent. The objects are sphere colliders on chosen layers, a
 * canvas with images, an event system and a fresh virtual mouse. Each ray test places its spheres
 * and mouse at its own x, 1000 or 2000, and the UI tests put their canvas at 5000 or -5000.
 * Reparent fills TransformReparent's private fields by reflection. The swap test calls Store,
 * Reparent and Restore in that order.
 */
using System.Collections.Generic;
using System.Reflection;
using ElleLia.Helpers;
using ElleLia.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace ElleLia.Tests
{
    /// <summary>
    /// The host's part is set up here. The engine's state is shared, so each test works far from
    /// the others' objects.
    /// </summary>
    public class SceneTests
    {
        /// <summary>
        /// Reuses the tagged main camera if one exists and creates it otherwise. Position and
        /// rotation are reset on each call, so a yaw left by an earlier test cannot turn the next
        /// test's rays.
        /// </summary>
        internal static Camera MainCamera()
        {
            Camera l_camera = Camera.main ?? new GameObject("Camera") { tag = Tags.MAIN_CAMERA }.AddComponent<Camera>();
            l_camera.transform.position = Vector3.zero;
            l_camera.transform.rotation = Quaternion.identity;
            return l_camera;
        }

        static void PointMouseAt(float p_x, float p_y)
        {
            // A new device replaces the current mouse each time, so no earlier position carries
            // over.
            Mouse.current = new Mouse();
            Mouse.current.position.value = new Vector2(p_x, p_y);
        }

        static GameObject Sphere(string p_name, int p_layer, Vector3 p_position)
        {
            var l_sphere = new GameObject(p_name) { layer = p_layer };
            // A radius of 1 puts each sphere's front surface one unit before its centre.
            l_sphere.AddComponent<SphereCollider>().radius = 1f;
            l_sphere.transform.position = p_position;
            return l_sphere;
        }

        [Fact]
        public void MouseRayFindsTheNearestPointOnTheMaskAndEveryObjectHit()
        {
            GameObject l_near = Sphere("Near", 8, new Vector3(1000f, 0f, 5f));
            GameObject l_far = Sphere("Far", 9, new Vector3(1000f, 0f, 10f));
            PointMouseAt(1000f, 0f);

            // Only layer 9 is on the mask, so the ray passes the near sphere. The point is the far
            // sphere's front surface: centre z 10 minus radius 1 gives 9. With no mask, both
            // spheres come back.
            Vector3 l_point = RayCheckers.GetMouseRayPoint(MainCamera(), 1 << 9);
            List<GameObject> l_objects = RayCheckers.GetMouseRayObjects(MainCamera());

            Assert.Equal(0f, Vector3.Distance(new Vector3(1000f, 0f, 9f), l_point), 4);
            Assert.Equal(2, l_objects.Count);
            Assert.Contains(l_near, l_objects);
            Assert.Contains(l_far, l_objects);
        }

        [Fact]
        public void MouseRayPointIsZeroWhenNothingOnTheMaskIsHit()
        {
            Sphere("Other layer", 8, new Vector3(2000f, 0f, 5f));
            PointMouseAt(2000f, 0f);

            // Layer 20 holds nothing, so the ray misses and the result is Vector3.zero.
            Assert.Equal(Vector3.zero, RayCheckers.GetMouseRayPoint(MainCamera(), 1 << 20));
        }

        [Fact]
        public void UiUnderTheMouseComesTopmostFirst()
        {
            var l_canvas = new GameObject("Canvas", typeof(RectTransform));
            l_canvas.transform.position = new Vector3(5000f, 5000f, 0f);
            GameObject l_back = UiUtils.CreateUiImage("Back", (RectTransform)l_canvas.transform);
            GameObject l_front = UiUtils.CreateUiImage("Front", (RectTransform)l_canvas.transform);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            PointMouseAt(5010f, 5010f);

            // Front was created after Back and is expected first, so the later sibling counts as
            // topmost.
            Assert.Equal(new[] { l_front, l_back }, RayCheckers.GetUiElementsUnderMouse());
        }

        [Fact]
        public void UiObjectsAreCreatedUnderTheParentAndStretched()
        {
            var l_canvas = new GameObject("Canvas", typeof(RectTransform));
            l_canvas.transform.position = new Vector3(-5000f, 0f, 0f);

            GameObject l_object = UiUtils.CreateUiObject("Object", (RectTransform)l_canvas.transform);
            GameObject l_image = UiUtils.CreateUiImage("Image", (RectTransform)l_canvas.transform);
            var l_rect = (RectTransform)l_image.transform;
            // Anchors from 0 to 1 with a zero size delta make the rect match its parent, and the
            // pivot is centred.
            UiUtils.StretchToParentSize(l_rect);

            Assert.IsType<RectTransform>(l_object.transform);
            Assert.Same(l_canvas.transform, l_object.transform.parent);
            Assert.Equal(Vector3.zero, l_object.transform.localPosition);
            Assert.Empty(l_object.GetComponentsInChildren<Image>(true));
            Assert.Single(l_image.GetComponentsInChildren<Image>(true));
            Assert.Equal(new Vector2(0f, 0f), l_rect.anchorMin);
            Assert.Equal(new Vector2(1f, 1f), l_rect.anchorMax);
            Assert.Equal(new Vector2(0.5f, 0.5f), l_rect.pivot);
            Assert.Equal(Vector2.zero, l_rect.sizeDelta);
        }

        static TransformReparent Reparent(Transform p_child01, Transform p_child02)
        {
            // The engine's serializer fills the [SerializeField] fields.
            var l_reparent = new GameObject("Reparent").AddComponent<TransformReparent>();
            // GetField returns null if the field is renamed, and SetValue on that null then throws
            // NullReferenceException.
            typeof(TransformReparent).GetField("_child01", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(l_reparent, p_child01);
            typeof(TransformReparent).GetField("_child02", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(l_reparent, p_child02);
            return l_reparent;
        }

        [Fact]
        public void TransformReparentSwapsPlaces()
        {
            var l_left = new GameObject("Left");
            var l_right = new GameObject("Right");
            // Right sits at x = 10, so the two parents differ in world position.
            l_right.transform.position = new Vector3(10f, 0f, 0f);
            Transform l_leftItem = new GameObject("LeftItem").transform;
            Transform l_rightItem = new GameObject("RightItem").transform;
            l_leftItem.parent = l_left.transform;
            l_rightItem.parent = l_right.transform;
            l_leftItem.localPosition = new Vector3(1f, 0f, 0f);
            l_rightItem.localPosition = new Vector3(0f, 2f, 0f);
            TransformReparent l_reparent = Reparent(l_leftItem, l_rightItem);

            l_reparent.Store();
            l_reparent.Reparent();
            l_reparent.Restore();

            // After Store, Reparent and Restore, the items have traded parents and each has taken
            // the other's former local position.
            Assert.Same(l_right.transform, l_leftItem.parent);
            Assert.Same(l_left.transform, l_rightItem.parent);
            Assert.Equal(new Vector3(0f, 2f, 0f), l_leftItem.localPosition);
            Assert.Equal(new Vector3(1f, 0f, 0f), l_rightItem.localPosition);
        }

        [Fact]
        public void TransformReparentLiftsADirectChildAndASecondCallUndoesIt()
        {
            Transform l_root = new GameObject("Root").transform;
            Transform l_outer = new GameObject("Outer").transform;
            Transform l_inner = new GameObject("Inner").transform;
            l_outer.parent = l_root;
            l_inner.parent = l_outer;

            // The direct child is child01 first, then child02.
            foreach (TransformReparent l_reparent in new[] { Reparent(l_inner, l_outer), Reparent(l_outer, l_inner) })
            {
                l_reparent.Reparent();
                Assert.Same(l_root, l_inner.parent);
                Assert.Same(l_inner, l_outer.parent);

                l_reparent.Reparent();
                Assert.Same(l_root, l_outer.parent);
                Assert.Same(l_outer, l_inner.parent);
            }
        }
    }
}
