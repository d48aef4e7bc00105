/*
 * xUnit facts that pin down the library helpers' behaviour: delegates combined over every
 * invocation-list member (boolean rules, arithmetic folds, chained enumerators), LazyValue's
 * one-time initialization, MemoryPool's reuse and growth, a UUID kept out of a lookup list, and
 * ValueGetter's picks by type. Each fact builds its own inputs and counters, so none depends on
 * another's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElleLia.Helpers;
using UnityEngine;
using Xunit;

namespace ElleLia.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void BoolDelegateStopsAtTheFirstMemberThatBreaksTheRule()
        {
            int l_calls = 0;
            BoolDelegate<int> l_checks = p_value => { l_calls++; return p_value > 0; };
            l_checks += p_value => { l_calls++; return p_value > 10; };
            l_checks += p_value => { l_calls++; return true; };

            // 5 passes 5 > 0 but fails 5 > 10, so the third member must not run, and only two
            // calls are made.
            Assert.False(l_checks.InvokeAllMembers(5, BoolDelegateOperation.AllTrue));
            Assert.Equal(2, l_calls);
            // Under AllFalse the first member already returns true for 5, so only one more call is
            // made and the count goes from 2 to 3.
            Assert.False(l_checks.InvokeAllMembers(BoolDelegateOperation.AllFalse, 5));
            Assert.Equal(3, l_calls);

            BoolDelegate l_allFalse = () => false;
            Assert.True(l_allFalse.InvokeAllMembers(BoolDelegateOperation.AllFalse));
            Assert.False(l_allFalse.InvokeAllMembers(BoolDelegateOperation.AllTrue));
            // A null delegate with AllTrue is expected to give true.
            Assert.True(((BoolDelegate)null).InvokeAllMembers(BoolDelegateOperation.AllTrue));
        }

        [Fact]
        public void NumericDelegatesFoldFromZeroInOrder()
        {
            FloatDelegate l_floats = () => 2f;
            l_floats += () => 3f;
            FloatDelegate<float> l_scaled = p_value => 2f * p_value;
            l_scaled += p_value => 3f * p_value;
            IntDelegate l_ints = () => 2;
            l_ints += () => 3;
            IntDelegate<int> l_intsScaled = p_value => 2 * p_value;
            l_intsScaled += p_value => 3 * p_value;
            Vector2Delegate l_vectors = () => new Vector2(2f, 1f);
            l_vectors += () => new Vector2(3f, 1f);

            Assert.Equal(5f, l_floats.InvokeAllMembers(MathDelegateOperation.Sum));
            // The fold starts at zero, so Difference gives 0 - 2 - 3 = -5 rather than 2 - 3 = -1.
            Assert.Equal(-5f, l_floats.InvokeAllMembers(MathDelegateOperation.Difference));
            // Each member receives 2: 0 - 4 - 6 = -10.
            Assert.Equal(-10f, l_scaled.InvokeAllMembers(MathDelegateOperation.Difference, 2f));
            Assert.Equal(5, l_ints.InvokeAllMembers(MathDelegateOperation.Sum));
            Assert.Equal(10, l_intsScaled.InvokeAllMembers(MathDelegateOperation.Sum, 2));
            Vector2 l_difference = l_vectors.InvokeAllMembers(MathDelegateOperation.Difference);
            // The fold is componentwise: x is 0 - 2 - 3 = -5 and y is 0 - 1 - 1 = -2.
            Assert.Equal(-5f, l_difference.x);
            Assert.Equal(-2f, l_difference.y);
        }

        [Fact]
        public void IntQuotientByAMemberReturningZeroThrows()
        {
            IntDelegate l_ints = () => 4;
            l_ints += () => 0;

            // A member that returns 0 causes an integer division by zero, which throws in C#,
            // whereas float division would give infinity or NaN.
            Assert.Throws<DivideByZeroException>(() => l_ints.InvokeAllMembers(MathDelegateOperation.Quotient));
        }

        [Fact]
        public void EnumeratorDelegateYieldsEachMemberInOrder()
        {
            IEnumerator l_first = new[] { 1 }.GetEnumerator();
            IEnumerator l_second = new[] { 2 }.GetEnumerator();
            IEnumeratorDelegate l_coroutines = () => l_first;
            l_coroutines += () => l_second;

            IEnumerator l_chain = l_coroutines.InvokeAllMembers();

            Assert.True(l_chain.MoveNext());
            // Current is each member's enumerator itself, not the 1 or 2 inside it.
            Assert.Same(l_first, l_chain.Current);
            Assert.True(l_chain.MoveNext());
            Assert.Same(l_second, l_chain.Current);
            Assert.False(l_chain.MoveNext());
        }

        [Fact]
        public void LazyValueInitializesOnceOnFirstReadAndNeverAfterAnAssignment()
        {
            int l_runs = 0;
            var l_lazy = new LazyValue<int>(() => ++l_runs * 10);

            Assert.Equal(0, l_runs);
            Assert.Equal(10, l_lazy.Value);
            Assert.Equal(10, l_lazy.Value);
            Assert.Equal(1, l_runs);

            // The object initializer assigns Value before any read, so this factory must never run
            // and l_runs stays at 1.
            var l_assigned = new LazyValue<int>(() => ++l_runs) { Value = 7 };
            Assert.Equal(7, l_assigned.Value);
            Assert.Equal(1, l_runs);
        }

        [Fact]
        public void MemoryPoolHandsOutFreeObjectsAndGrowsWhenFull()
        {
            int l_created = 0;
            var l_pool = new MemoryPool<object>(2, () => { l_created++; return new object(); }, 3);
            object l_first = l_pool.Get();
            object l_second = l_pool.Get();

            Assert.NotSame(l_first, l_second);
            Assert.True(l_pool.Release(l_first));
            // An object the pool never handed out is refused with false.
            Assert.False(l_pool.Release(new object()));
            Assert.Same(l_first, l_pool.Get());

            object l_grown = l_pool.Get();
            Assert.NotNull(l_grown);
            Assert.NotSame(l_first, l_grown);
            Assert.NotSame(l_second, l_grown);
            // Five creations is 2 + 3, the first and third constructor arguments, after a Get made
            // while both pooled objects are out.
            Assert.Equal(5, l_created);
        }

        [Fact]
        public void NewUuidIsAGuidOutsideTheLookup()
        {
            var l_lookup = new List<string> { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };

            string l_uuid = new UuidGenerator().GetNewUuid(l_lookup);

            Assert.True(Guid.TryParse(l_uuid, out _));
            Assert.DoesNotContain(l_uuid, l_lookup);
            // The count check shows that the new UUID is not added to the lookup.
            Assert.Equal(2, l_lookup.Count);
        }

        [Fact]
        public void ValueGetterPicksItemsByType()
        {
            var l_items = new object[] { 1, "first", 2.5, "second" };

            Assert.Equal("first", ValueGetter.GetItem<string>(l_items, true));
            Assert.Equal(new[] { "first", "second" }, ValueGetter.GetItems<string>(l_items, true));
            Assert.Null(ValueGetter.GetItem<Uri>(l_items, false));
            Assert.Null(ValueGetter.GetItem<string>(null, true));
            // An empty input gives null, whereas a non-empty input with no match and false gives
            // an empty result.
            Assert.Null(ValueGetter.GetItems<string>(new object[0], true));
        }

        [Fact]
        public void ValueGetterThrowsWhenNoneFoundAndAskedTo()
        {
            var l_items = new object[] { 1, 2.5 };

            // With true, finding no string is expected to throw NullReferenceException rather than
            // return null.
            Assert.Throws<NullReferenceException>(() => ValueGetter.GetItem<string>(l_items, true));
            Assert.Throws<NullReferenceException>(() => ValueGetter.GetItems<string>(l_items, true));
            Assert.Empty(ValueGetter.GetItems<string>(l_items, false));
        }
    }
}
