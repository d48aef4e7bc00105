/*
 * Checks the math helpers through xUnit facts: random draws in ranges, clamped normalization,
 * angle and vector conversions, flag packing, medians, and circle, ring, arc and cone tests. At
 * creates a new scene object for every point, and none are destroyed, so they all stay in the
 * shared scene. The arc test gets the main camera from SceneTests.MainCamera, which resets that
 * camera before the test turns it.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Utility;
using UnityEngine;
using Xunit;

namespace ElleLia.Tests
{
    public class MathUtilsTests
    {
        /// <summary>
        /// Compares the vectors by their distance, which must round to 0 at four decimals.
        /// </summary>
        static void AssertNear(Vector3 p_expected, Vector3 p_actual)
        {
            Assert.Equal(0f, Vector3.Distance(p_expected, p_actual), 4);
        }

        static Transform At(Vector3 p_position, float p_yaw = 0f)
        {
            Transform l_transform = new GameObject("Point").transform;
            l_transform.position = p_position;
            l_transform.rotation = Quaternion.Euler(0f, p_yaw, 0f);
            return l_transform;
        }

        [Fact]
        public void RangesDistancesAndNormalizing()
        {
            // Across 300 draws, seeing 4 shows that the integer upper bound is inclusive.
            var l_drawn = new HashSet<int>(Enumerable.Range(0, 300).Select(p_draw => new Vector2Int(2, 4).GetWithinRange()));
            Assert.Equal(new[] { 2, 3, 4 }, l_drawn.OrderBy(p_value => p_value));
            Assert.True(new Vector2Int(2, 4).IsWithinRange(4));
            Assert.False(new Vector2Int(2, 4).IsWithinRange(5));
            Assert.InRange(new Vector2(1f, 2f).GetWithinRange(), 1f, 2f);
            Assert.False(new Vector2(1f, 2f).IsWithinRange(2.5f));

            Assert.Equal(25f, new Vector3(1f, 2f, 3f).DistanceSquared(new Vector3(4f, 6f, 3f)));
            // (5 - 0) / (10 - 0) = 0.5, and values outside the range clamp to 0 and 1.
            Assert.Equal(0.5f, MathUtils.NormalizeValue(5f, 0f, 10f));
            Assert.Equal(0f, MathUtils.NormalizeValue(-1f, 0f, 10f));
            Assert.Equal(1f, MathUtils.NormalizeValue(11f, 0f, 10f));

            Vector3 l_inRing = MathUtils.GetRandomPointInRing(2f, 1f);
            Assert.Equal(0f, l_inRing.y);
            Assert.InRange(l_inRing.magnitude, 1f - 1e-4f, 2f + 1e-4f);
            // (3, 0, 4) lies exactly 5 away, so a point on the radius counts as inside.
            Assert.True(MathUtils.IsInsideCircle(At(Vector3.zero), At(new Vector3(3f, 0f, 4f)), 5f));
        }

        [Fact]
        public void AnglesAndVectorsConvert()
        {
            AssertNear(new Vector3(0f, 1f, 0f), MathUtils.GetVectorFromAngle(90f));
            // Straight down gives 270, not -90, so angles come back in the 0 to 360 range.
            Assert.Equal(270f, MathUtils.GetAngleFromVectorFloat(new Vector3(0f, -1f, 0f)), 3);
            var l_a = new Vector3(1f, 5f, 0f);
            var l_b = new Vector3(0f, 0f, 2f);
            Assert.Equal(90f, MathUtils.GetAngleBetweenVectors(ref l_a, ref l_b), 3);

            Assert.Equal(new Vector2(1f, 3f), new Vector3(1f, 2f, 3f).ToVector2());
            Assert.Equal(new Vector3(1f, 0f, 3f), new Vector2(1f, 3f).ToXZ());

            // 30 degrees allowed against 60 found halves both the length and the blend.
            var l_tilted = new Vector3(Mathf.Sin(60f * Mathf.Deg2Rad), 0.5f, 0f);
            // (0.866, 0.5, 0) is 60 degrees from up. Clamped to 30, x drops to 0.433 while y stays
            // 0.5.
            AssertNear(new Vector3(0.433f, 0.5f, 0f), l_tilted.ClampAngle(Vector3.up, 30f));
            Assert.Equal(l_tilted, l_tilted.ClampAngle(Vector3.up, 90f));

            Transform l_subject = At(new Vector3(1f, 0f, 0f));
            l_subject.localScale = new Vector3(2f, 2f, 2f);
            AssertNear(new Vector3(1f, 0f, 0f), MathUtils.CalculateRelativePositionTo(At(new Vector3(4f, 0f, 0f)), l_subject, new Vector3(1f, 0f, 0f)));
        }

        [Fact]
        public void FlagsPackIntoByteAndUlong()
        {
            // Setting the first and eighth flags gives 0x81. The next case shows that the first
            // flag takes the high bit, 0x80.
            Assert.Equal(0x81, MathUtils.CombineToByte(new[] { true, false, false, false, false, false, false, true }));
            // Past eight flags, the rest are dropped.
            Assert.Equal(0x80, MathUtils.CombineToByte(new[] { true, false, false, false, false, false, false, false, true }));
            // The first argument fills the upper 32 bits and the second fills the lower 32.
            Assert.Equal(0x1_0000_0002UL, MathUtils.CombineToUlong(1u, 2u));
        }

        [Fact]
        public void MedianAveragesTheMiddlesDropsNullsAndIsNullWhenEmpty()
        {
            Assert.Equal(3d, new[] { 5, 1, 3 }.Median());
            // Sorted 1, 3, 5, 7 has two middle values, 3 and 5, which average to 4.
            Assert.Equal(4d, new[] { 7, 1, 5, 3 }.Median());
            Assert.Equal(2d, new int?[] { null, 3, 1, null }.Median());
            Assert.Null(new int[0].Median());
            Assert.Equal(2d, new[] { "a", "bb", "ccc" }.Median(p_text => p_text.Length));
        }

        [Fact]
        public void ArcIsTurnedByTheMainCamerasYaw()
        {
            Camera l_camera = SceneTests.MainCamera();
            // This is set after MainCamera resets the rotation. A yaw of 90 turns Vector3.forward
            // to +x, so a target along +x is inside the arc and one along +z is not.
            l_camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Transform l_subject = At(Vector3.zero);

            Assert.True(MathUtils.IsInsideArc(l_subject, At(new Vector3(2f, 0f, 0f)), Vector3.forward, 5f, 60));
            Assert.False(MathUtils.IsInsideArc(l_subject, At(new Vector3(0f, 0f, 2f)), Vector3.forward, 5f, 60));
            Assert.False(MathUtils.IsInsideArc(l_subject, At(new Vector3(6f, 0f, 0f)), Vector3.forward, 5f, 60));
        }

        [Fact]
        public void ConeHoldsWhatIsAheadNotBesideOrBehind()
        {
            Transform l_origin = At(Vector3.zero, 90f);

            // (3, 0, 1) is about 18 degrees off +x and about 3.2 away. The other targets are
            // beside, behind, or 6 away, past the radius of 5.
            Assert.True(MathUtils.IsInsideCone(l_origin, At(new Vector3(3f, 0f, 1f)), 5f, 60f));
            Assert.False(MathUtils.IsInsideCone(l_origin, At(new Vector3(0f, 0f, 3f)), 5f, 60f));
            Assert.False(MathUtils.IsInsideCone(l_origin, At(new Vector3(-3f, 0f, 0f)), 5f, 60f));
            Assert.False(MathUtils.IsInsideCone(l_origin, At(new Vector3(6f, 0f, 0f)), 5f, 60f));
        }
    }
}
