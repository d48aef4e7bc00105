using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElleLia.Utility;
using UnityEngine;
using Xunit;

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

            Assert.True(l_action.SafeInvoke(false));
            Assert.Equal(new[] { 1, 3 }, l_ran);
            Assert.True(((Action)null).SafeInvoke(true));
        }

        [Fact]
        public void CollectionHelpersShuffleCheckListsAndGroupValues()
        {
            var l_list = Enumerable.Range(0, 50).ToList();
            l_list.Shuffle();
            Assert.Equal(Enumerable.Range(0, 50), l_list.OrderBy(p_item => p_item));

            Assert.True(typeof(List<int>).IsList());
            Assert.False(typeof(int[]).IsList());

            var l_groups = new SerializableDictionary<string, List<int>>();
            l_groups.AddItem("odd", 1);
            l_groups.AddItem("odd", 3);
            Assert.Equal(new[] { 1, 3 }, l_groups["odd"]);
        }

        [Fact]
        public void ColorsTurnIntoLowercaseHex()
        {
            Assert.Equal("ff0010", new Color32(255, 0, 16, 128).ToHex());
            Assert.Equal("ff001080", new Color32(255, 0, 16, 128).ToHex(true));
            Assert.Equal("ff0000ff", new Color(2f, -1f, 0f, 1f).ToHex(true));
        }

        [Fact]
        public void SerializableVector3RoundTrips()
        {
            var l_vector = new Vector3(1f, 2f, 3f);

            Assert.Equal(l_vector, new SerializableVector3(l_vector).ToVector3());
            Assert.Equal(new Vector3(1f, 2f, 0f), new SerializableVector3(new Vector2(1f, 2f)).ToVector3());
            Assert.Equal(new Vector2(1f, 2f), new SerializableVector3(l_vector).ToVector2());
        }

        [Fact]
        public void SerializableDictionaryEntriesSurviveSerialization()
        {
            var l_original = new SerializableDictionary<string, int> { ["a"] = 1, ["b"] = 2 };
            var l_restored = new SerializableDictionary<string, int>();

            // The engine's serializer copies the [SerializeField] fields between the callbacks.
            l_original.OnBeforeSerialize();
            foreach (FieldInfo l_field in l_original.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                         .Where(p_field => p_field.IsDefined(typeof(SerializeField))))
                l_field.SetValue(l_restored, l_field.GetValue(l_original));
            l_restored.OnAfterDeserialize();

            Assert.Equal(l_original.OrderBy(p_pair => p_pair.Key), l_restored.OrderBy(p_pair => p_pair.Key));
        }
    }
}
