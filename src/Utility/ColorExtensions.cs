/*
 * Formats colors as lowercase hex strings without a leading '#', in RGB or RGBA byte order.
 */
using UnityEngine;

namespace ElleLia.Utility

{
    public static class ColorExtensions
    {
        public static string ToHex(this Color32 p_color, bool p_includeAlpha = false)
        {
            var returnValue = p_color.r.ToString("x2") + p_color.g.ToString("x2") + p_color.b.ToString("x2");

            if (p_includeAlpha)
                returnValue += p_color.a.ToString("x2");

            return returnValue;
        }
        public static string ToHex(this Color color, bool includeAlpha = false)
        {
            // Converting to Color32 clamps each channel to 0–1 and scales it to 0–255, so (1, 0,
            // 0, 1) gives ff0000, or ff0000ff with alpha.
            return ToHex((Color32)color, includeAlpha);
        }
    }
}
