/*
 * GameObject helpers that set the layer of a whole hierarchy, build a slash-separated scene path,
 * and instantiate a prefab.
 */
using System;
using UnityEngine;

namespace ElleLia.Utility

{
    public static class GameObjectExtensions
    {
        public static void ChangeChildrenLayer(this GameObject p_gameObject, int p_layer)
        {
            // GetComponentsInChildren(true) includes the object itself and inactive descendants,
            // so the root's layer changes too.
            foreach (Transform child in p_gameObject.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = p_layer;
            }
        }
        public static string GetPathOnScene(this GameObject p_gameObject)
        {
            // The recursion up through the parents ends at the root, which prefixes the scene
            // name: child B under root A in scene S gives S/A/B.
            if (p_gameObject.transform.parent == null)
                return p_gameObject.scene.name + @"/" + p_gameObject.name;

            return p_gameObject.transform.parent.gameObject.GetPathOnScene() + @"/" + p_gameObject.name;
        }

        public static GameObject EditorInstantiate(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parentTransform = null)
        {
            // A plain Object.Instantiate; a null parent leaves the instance at the scene root.
            return UnityEngine.Object.Instantiate(p_prefab, p_position, p_rotation, p_parentTransform);
        }
    }
}
