/*
 * Builds UI game objects with a RectTransform under a given parent, and stretches a RectTransform
 * over its parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.Utility

{
    public static class UiUtils
    {
        public static GameObject CreateUiObject(string p_name, RectTransform p_parent)
        {
            var gameObject = new GameObject(p_name, typeof(RectTransform));
            // SetParent keeps world position by default, so localPosition is zeroed afterwards to
            // put the object at the parent's pivot.
            gameObject.transform.SetParent(p_parent);
            gameObject.transform.localPosition = Vector3.zero;
            return gameObject;
        }

        public static GameObject CreateUiImage(string p_name, RectTransform p_parent)
        {
            var gameObject = CreateUiObject(p_name, p_parent);
            gameObject.AddComponent<Image>();
            return gameObject;
        }

        public static void StretchToParentSize(RectTransform p_mRect)
        {
            p_mRect.anchorMin = new Vector2(0, 0);
            p_mRect.anchorMax = new Vector2(1, 1);
            p_mRect.pivot = new Vector2(0.5f, 0.5f);
            // With the anchors at the parent's corners, a zero sizeDelta makes the rect the
            // parent's size; anchoredPosition is left unchanged.
            p_mRect.sizeDelta = Vector2.zero;
        }
    }
}
