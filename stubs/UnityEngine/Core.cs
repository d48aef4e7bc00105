// Stand-in for the Unity engine: objects, components and transforms, with the engine's world-pose maths.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(string p_message) => Console.Error.WriteLine(p_message);
        public static void LogException(Exception p_exception) => Console.Error.WriteLine(p_exception);
    }

    public static class Application
    {
        // The stand-in is no editor.
        public static bool isEditor => false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// A new object named after the original, on its layer, at the given world pose under p_parent.
        /// </summary>
        public static GameObject Instantiate(GameObject p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent)
        {
            // Unlike Unity's Instantiate, which copies the original's components and children,
            // this stub makes a bare object that carries only the name and layer.
            var l_clone = new GameObject(p_original.name + "(Clone)") { layer = p_original.layer };
            l_clone.transform.parent = p_parent;
            l_clone.transform.position = p_position;
            l_clone.transform.rotation = p_rotation;
            return l_clone;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> _components = new List<Component>();

        public GameObject(string p_name, params Type[] p_components)
        {
            name = p_name;
            // Of the types passed in, only RectTransform has any effect, and it replaces the
            // Transform; Unity would add every listed component.
            transform = Array.IndexOf(p_components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
        }

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        /// <summary>
        /// Every object reports the current active scene, so SetActiveScene moves all existing
        /// objects with it; in Unity an object stays in its own scene.
        /// </summary>
        public Scene scene => SceneManager.GetActiveScene();

        public T AddComponent<T>() where T : Component, new()
        {
            return Attach(new T());
        }

        /// <summary>
        /// This object's components of type T, then its descendants' in depth-first order. The
        /// stand-in has no inactive objects, so all are included.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool p_includeInactive)
        {
            return _components.OfType<T>()
                .Concat(transform.Children.SelectMany(p_child => p_child.gameObject.GetComponentsInChildren<T>(p_includeInactive)))
                .ToArray();
        }

        T Attach<T>(T p_component) where T : Component
        {
            p_component.gameObject = this;
            _components.Add(p_component);
            Component.All.Add(p_component);
            return p_component;
        }
    }

    public class Component : Object
    {
        // Every component in creation order, for the cameras, colliders and event systems to look through.
        internal static readonly List<Component> All = new List<Component>();

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        Transform _parent;

        internal List<Transform> Children { get; } = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                // A parent that would make a cycle is refused, as the engine does.
                for (Transform l_up = value; l_up != null; l_up = l_up._parent)
                {
                    if (l_up == this)
                    {
                        Debug.LogError("A transform can't be parented to itself or to one of its children.");
                        return;
                    }
                }
                Vector3 l_position = position;
                Quaternion l_rotation = rotation;
                _parent?.Children.Remove(this);
                _parent = value;
                _parent?.Children.Add(this);
                position = l_position;
                rotation = l_rotation;
            }
        }

        public void SetParent(Transform p_parent)
        {
            parent = p_parent;
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : _parent.rotation.Inverse() * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale);
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 InverseTransformPoint(Vector3 p_position)
        {
            Vector3 l_inParent = _parent == null ? p_position : _parent.InverseTransformPoint(p_position);
            Vector3 l_unscaled = localRotation.Inverse() * (l_inParent - localPosition);
            return new Vector3(l_unscaled.x / localScale.x, l_unscaled.y / localScale.y, l_unscaled.z / localScale.z);
        }

        /// <summary>
        /// This method is private here, whereas Unity's Transform.TransformPoint is public.
        /// </summary>
        Vector3 TransformPoint(Vector3 p_position)
        {
            Vector3 l_inParent = localPosition + localRotation * Scale(localScale, p_position);
            return _parent == null ? l_inParent : _parent.TransformPoint(l_inParent);
        }

        static Vector3 Scale(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// A root spans its sizeDelta around its position; a child spans its parent's rect between
        /// the anchors, grown by its sizeDelta about the pivot and moved by its localPosition.
        /// </summary>
        internal bool Contains(Vector2 p_point)
        {
            GetRect(out Vector2 l_min, out Vector2 l_max);
            return p_point.x >= l_min.x && p_point.x <= l_max.x && p_point.y >= l_min.y && p_point.y <= l_max.y;
        }

        void GetRect(out Vector2 p_min, out Vector2 p_max)
        {
            p_min = new Vector2(position.x, position.y);
            p_max = p_min;

            if (parent is RectTransform l_parent)
            {
                l_parent.GetRect(out Vector2 l_parentMin, out Vector2 l_parentMax);
                Vector2 l_parentSize = l_parentMax - l_parentMin;
                var l_offset = new Vector2(localPosition.x, localPosition.y);
                p_min = l_parentMin + l_parentSize * anchorMin + l_offset;
                p_max = l_parentMin + l_parentSize * anchorMax + l_offset;
            }

            p_min -= sizeDelta * pivot;
            p_max += sizeDelta * (new Vector2(1f, 1f) - pivot);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Every object belongs to the one active scene, which the host may name.
    /// </summary>
    public static class SceneManager
    {
        static Scene _activeScene = new Scene { name = "Untitled" };

        public static Scene GetActiveScene() => _activeScene;
        /// <summary>
        /// Unity's SetActiveScene returns a bool and accepts only a loaded scene; this stub returns
        /// nothing and stores any value.
        /// </summary>
        public static void SetActiveScene(Scene p_scene) => _activeScene = p_scene;
    }
}
