/*
 * Casts rays from the current mouse position, read through the Input System, into the 3D physics
 * scene or the UI event system. The methods return either the hit point or the hit game objects.
 * Each method reads Mouse.current itself, so a mouse device must be present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElleLia.Helpers
{
    public static class RayCheckers
    {
        public static Vector3 GetMouseRayPoint(Camera p_mainCam, LayerMask p_layerMask)
        {
            Vector3 mousePoint = new Vector3();
            Ray ray = p_mainCam.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            RaycastHit hitInfo;

            // The ray has unlimited length and only hits layers in p_layerMask; on a miss the
            // returned point stays Vector3.zero.
            if (Physics.Raycast(ray, out hitInfo, float.MaxValue, p_layerMask)) {
                mousePoint = hitInfo.point;
            }

            return mousePoint;
        }

        public static List<GameObject> GetMouseRayObjects(Camera p_mainCam)
        {
            List<GameObject> l_gameObjects = new List<GameObject>();
            Ray ray = p_mainCam.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            // No layer mask is given, so the default raycast layers are used, and the hits are not
            // sorted by distance.
            RaycastHit[] hitInfo = Physics.RaycastAll(ray, float.MaxValue);

            if (hitInfo != null && hitInfo.Length > 0)
                foreach (RaycastHit hit in hitInfo)
                    l_gameObjects.Add(hit.collider.gameObject);

            return l_gameObjects;
        }

        public static List<GameObject> GetUiElementsUnderMouse()
        {
            // An id of -1 is the one Unity's event system uses for the left mouse button.
            PointerEventData mousePointerEventData = new PointerEventData(EventSystem.current)
            {
                pointerId = -1,
            };

            mousePointerEventData.position = UnityEngine.InputSystem.Mouse.current.position.ReadValue();
            List<RaycastResult> raycastResults = new List<RaycastResult>();

            // Fills raycastResults from every raycaster registered with EventSystem.current,
            // sorted nearest first; EventSystem.current must exist.
            EventSystem.current.RaycastAll(mousePointerEventData, raycastResults);

            List<GameObject> elements = new List<GameObject>();
            for (int i = 0; i < raycastResults.Count; i++)
            {
                elements.Add(raycastResults[i].gameObject);
            }
            return elements;
        }
    }
}
