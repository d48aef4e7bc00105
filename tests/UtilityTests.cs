/*
 * Checks general helpers: delegate invocation that survives throwing subscribers, list shuffling,
 * type checks and grouped dictionaries. It also covers colour hex strings, game object layer, path
 * and instantiation helpers, Poisson disc sampling in a ring, the editor check, and the
 * serializable vector and dictionary types. The assembly attribute below turns off parallel runs
 * for every test class in this assembly, not only this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElleLia.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state (scene, main camera, colliders, mouse, event system) is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElleLia.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void SafeInvokeRunsEverySubscriberWhenOneThrows()
        {
            var l_ran = new List<int>();
            Action l_action = () => l_ran.Add(1);
            l_action += () => throw new InvalidOperationException();
            l_action += () => l_ran.Add(3);

            // With false, the exception from the second subscriber is caught, the third subscriber
            // still runs and the call reports true. A null delegate also gives true.
            Assert.True(l_action.SafeInvoke(false));
            Assert.Equal(new[] { 1, 3 }, l_ran);
            Assert.True(((Action)null).SafeInvoke(true));
        }

        [Fact]
        public void SafeInvokeStopsAndFailsWhenBreakingOnAnException()
        {
            var l_ran = new List<int>();
            Action l_action = () => throw new InvalidOperationException();
            l_action += () => l_ran.Add(2);

            // With true, the first exception stops the call, so the later subscriber never runs
            // and false comes back.
            Assert.False(l_action.SafeInvoke(true));
            Assert.Empty(l_ran);
        }

        [Fact]
        public void CollectionHelpersShuffleCheckListsAndGroupValues()
        {
            var l_list = Enumerable.Range(0, 50).ToList();
            l_list.Shuffle();
            // Sorting the result gives 0 to 49 again, so shuffling only reorders the items.
            Assert.Equal(Enumerable.Range(0, 50), l_list.OrderBy(p_item => p_item));

            Assert.True(typeof(List<int>).IsList());
            Assert.False(typeof(int[]).IsList());

            var l_groups = new SerializableDictionary<string, List<int>>();
            // The first AddItem creates the list for the missing key, and the second appends to
            // it.
            l_groups.AddItem("odd", 1);
            l_groups.AddItem("odd", 3);
            Assert.Equal(new[] { 1, 3 }, l_groups["odd"]);
        }

        [Fact]
        public void ColorsTurnIntoLowercaseHex()
        {
            // Each channel becomes two lowercase hex digits, so 16 becomes 10 and 0 becomes 00.
            // Alpha 128 is appended as 80 only when asked for.
            Assert.Equal("ff0010", new Color32(255, 0, 16, 128).ToHex());
            Assert.Equal("ff001080", new Color32(255, 0, 16, 128).ToHex(true));
            // Components outside 0 to 1 are clamped first, so 2 becomes ff and -1 becomes 00.
            Assert.Equal("ff0000ff", new Color(2f, -1f, 0f, 1f).ToHex(true));
        }

        [Fact]
        public void GameObjectHelpersSetLayersNamePathsAndInstantiate()
        {
            // The path starts with the active scene's name, so a named scene is made active first.
            SceneManager.SetActiveScene(new Scene { name = "Scene" });
            var l_root = new GameObject("Root");
            var l_child = new GameObject("Child");
            var l_grandChild = new GameObject("GrandChild");
            l_child.transform.parent = l_root.transform;
            l_grandChild.transform.parent = l_child.transform;

            l_root.ChangeChildrenLayer(5);
            Assert.All(new[] { l_root, l_child, l_grandChild }, p_object => Assert.Equal(5, p_object.layer));

            Assert.Equal("Scene/Root", l_root.GetPathOnScene());
            Assert.Equal("Scene/Root/Child", l_child.GetPathOnScene());

            // Moving the root to x = 10 shows that the given position is a world position, not one
            // local to the parent.
            l_root.transform.position = new Vector3(10f, 0f, 0f);
            GameObject l_instance = GameObjectExtensions.EditorInstantiate(l_child, new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f), l_root.transform);
            Assert.Same(l_root.transform, l_instance.transform.parent);
            Assert.Equal(0f, Vector3.Distance(new Vector3(1f, 2f, 3f), l_instance.transform.position), 4);
            Assert.Equal(90f, l_instance.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void PoissonDiscRingKeepsPointsInTheRingAndApart()
        {
            var l_ring = new PoissonDiscRing { RadiusBetweenPoints = 2f, InnerRadius = 3f, OuterRadius = 10f };

            // A fault in the grid shows in most runs, not in all.
            for (int l_run = 0; l_run < 10; l_run++)
            {
                // Reset runs before each Sample. Every pair is then checked against the spacing of
                // 2, squared to 4.
                l_ring.Reset();
                List<Vector2> l_points = l_ring.Sample().ToList();

                Assert.NotEmpty(l_points);
                Assert.All(l_points, p_point => Assert.InRange(Mathf.Sqrt(p_point.sqrMagnitude), 3f - 1e-4f, 10f + 1e-4f));
                for (int i = 0; i < l_points.Count; i++)
                    for (int j = i + 1; j < l_points.Count; j++)
                        Assert.True((l_points[i] - l_points[j]).sqrMagnitude >= 4f - 1e-4f);
            }

            // Empty cells must not count as points at the origin: past the unchecked first point,
            // a full disc gets points near its centre too (in all but a few runs in a thousand).
            var l_disc = new PoissonDiscRing { RadiusBetweenPoints = 1f, InnerRadius = 0f, OuterRadius = 5f };
            // Passes if any of the five runs places a later point within 1 of the centre.
            Assert.Contains(true, Enumerable.Range(0, 5).Select(p_run =>
            {
                l_disc.Reset();
                return l_disc.Sample().Skip(1).Any(p_point => p_point.sqrMagnitude < 1f);
            }));
        }

        [Fact]
        public void CheckIsEditorOutsideTheEditorThrowsOrReturnsFalse()
        {
            // Assert.Throws matches the exact type, so the call must throw Exception itself, not a
            // subclass. Passing false returns false instead.
            Assert.Throws<Exception>(() => Validator.CheckIsEditor());
            Assert.False(Validator.CheckIsEditor(false));
        }

        [Fact]
        public void SerializableVector3RoundTrips()
        {
            var l_vector = new Vector3(1f, 2f, 3f);

            Assert.Equal(l_vector, new SerializableVector3(l_vector).ToVector3());
            Assert.Equal(new Vector3(1f, 2f, 0f), new SerializableVector3(new Vector2(1f, 2f)).ToVector3());
            // SerializableVector3.ToVector2 keeps x and y, unlike the Vector3 extension ToVector2,
            // which keeps x and z.
            Assert.Equal(new Vector2(1f, 2f), new SerializableVector3(l_vector).ToVector2());
        }

        [Fact]
        public void SerializableDictionaryEntriesSurviveSerialization()
        {
            var l_original = new SerializableDictionary<string, int> { ["a"] = 1, ["b"] = 2 };
            var l_restored = new SerializableDictionary<string, int>();

            // The engine's serializer copies the [SerializeField] fields between the callbacks.
            l_original.OnBeforeSerialize();
            // Copies each private instance field marked SerializeField from the original to the
            // restored dictionary, doing the serializer's copy by hand.
            foreach (FieldInfo l_field in l_original.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                         .Where(p_field => p_field.IsDefined(typeof(SerializeField))))
                l_field.SetValue(l_restored, l_field.GetValue(l_original));
            l_restored.OnAfterDeserialize();

            // Both sides are sorted by key, so only the entries must match, not their order.
            Assert.Equal(l_original.OrderBy(p_pair => p_pair.Key), l_restored.OrderBy(p_pair => p_pair.Key));
        }
    }
}
