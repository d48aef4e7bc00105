// Plays the engine's part (scene, camera, colliders, UI, mouse) and prints what the library gives.
using System;
using System.Linq;
using System.Reflection;
using ElleLia.Helpers;
using ElleLia.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

SceneManager.SetActiveScene(new Scene { name = "Scene" });

var camera = new GameObject("Camera") { tag = Tags.MAIN_CAMERA }.AddComponent<Camera>();
// With its identity rotation, the stub camera turns screen (3, 4) into a ray from (3, 4, -10) that
// runs along +z toward both spheres.
camera.transform.position = new Vector3(0f, 0f, -10f);

var ground = new GameObject("Ground") { layer = 8 };
ground.AddComponent<SphereCollider>().radius = 2f;
ground.transform.position = new Vector3(3f, 4f, 5f);
var marker = new GameObject("Marker") { layer = 9 };
marker.AddComponent<SphereCollider>();
// That ray meets Ground's radius-2 sphere at 15 - 2 = 13 units, at (3, 4, 3), and Marker's default
// radius-0.5 sphere at 10 - 0.5 = 9.5, so Marker is nearer.
marker.transform.position = new Vector3(3f, 4f, 0f);

var canvas = new GameObject("Canvas", typeof(RectTransform));
((RectTransform)canvas.transform).sizeDelta = new Vector2(20f, 20f);
var panel = UiUtils.CreateUiImage("Panel", (RectTransform)canvas.transform);
UiUtils.StretchToParentSize((RectTransform)panel.transform);
new GameObject("EventSystem").AddComponent<EventSystem>();

Mouse.current = new Mouse();
Mouse.current.position.value = new Vector2(3f, 4f);

// 1 << 8 is 256, a mask with only bit 8 set, so a layer-masked stub raycast skips Marker on layer
// 9.
Console.WriteLine($"Hit point on layer 8: {RayCheckers.GetMouseRayPoint(Camera.main, 1 << 8)}");
Console.WriteLine($"Objects under the mouse: {Names(RayCheckers.GetMouseRayObjects(Camera.main))}");
Console.WriteLine($"UI under the mouse: {Names(RayCheckers.GetUiElementsUnderMouse())}");
Console.WriteLine($"Path of the panel: {panel.GetPathOnScene()}");

// The engine's serializer fills a component's [SerializeField] fields.
var left = new GameObject("Left");
var right = new GameObject("Right");
var leftItem = new GameObject("LeftItem");
var rightItem = new GameObject("RightItem");
leftItem.transform.parent = left.transform;
rightItem.transform.parent = right.transform;
var reparent = new GameObject("Reparent").AddComponent<TransformReparent>();
SetField(reparent, "_child01", leftItem.transform);
SetField(reparent, "_child02", rightItem.transform);
reparent.Store();
reparent.Reparent();
reparent.Restore();
Console.WriteLine($"After the swap: LeftItem under {leftItem.transform.parent.gameObject.name}, RightItem under {rightItem.transform.parent.gameObject.name}");

static string Names(System.Collections.Generic.IEnumerable<GameObject> p_objects) => string.Join(", ", p_objects.Select(p_object => p_object.name));

// With these flags GetField finds only non-public instance fields declared on the runtime type
// itself, so a misspelt name gives null and SetValue throws NullReferenceException.
static void SetField(object p_target, string p_name, object p_value) =>
    p_target.GetType().GetField(p_name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p_target, p_value);
