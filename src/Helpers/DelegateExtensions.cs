/*
 * Extension methods that call every member of a multicast delegate one at a time, through
 * GetInvocationList and DynamicInvoke, and fold their return values into one result instead of
 * keeping only the last member's value. Bool delegates are tested against a BoolDelegateOperation.
 * Numeric and Vector2 delegates are combined with a MathDelegateOperation starting from zero.
 * Enumerator delegates are yielded in turn. Members run in subscription order, and a null delegate
 * is treated as having no members.
 */
using System.Collections;
using UnityEngine;

namespace ElleLia.Helpers
{
    public static class DelegateExtensions
    {
        /// <summary>
        /// Returns true only if every member agrees with p_operation. AllTrue stops at the first
        /// member returning false, AllFalse stops at the first returning true, and later members
        /// are then not invoked. A null delegate, or an operation value outside the enum, gives
        /// true.
        /// </summary>
        public static bool InvokeAllMembers<T>(this BoolDelegate<T> p_boolDelegate, T p_obj,
                                               BoolDelegateOperation p_operation)
        {
            if (p_boolDelegate != null)
            {
                foreach (System.Delegate vMember in p_boolDelegate.GetInvocationList())
                {
                    if (p_operation == BoolDelegateOperation.AllTrue)
                    {
                        // DynamicInvoke wraps an exception thrown by a member in
                        // TargetInvocationException, which ends the loop and reaches the caller.
                        if (!(bool)vMember.DynamicInvoke(p_obj))
                            return false;
                    }
                    else if (p_operation == BoolDelegateOperation.AllFalse)
                    {
                        if ((bool)vMember.DynamicInvoke(p_obj))
                            return false;
                    }
                }
            }

            // Reached when no member disagreed, which includes an empty invocation list.
            return true;
        }

        /// <summary>
        /// Same rules as the generic version above, for parameterless predicates: with members
        /// returning true then false, AllTrue gives false and AllFalse also gives false, because
        /// the first member already returns true.
        /// </summary>
        public static bool InvokeAllMembers(this BoolDelegate p_boolDelegate, BoolDelegateOperation p_operation)
        {
            if (p_boolDelegate != null)
            {
                foreach (System.Delegate vMember in p_boolDelegate.GetInvocationList())
                {
                    if (p_operation == BoolDelegateOperation.AllTrue)
                    {
                        if (!(bool)vMember.DynamicInvoke())
                            return false;
                    }
                    else if (p_operation == BoolDelegateOperation.AllFalse)
                    {
                        if ((bool)vMember.DynamicInvoke())
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same as the first generic overload with the argument after the operation; every member
        /// receives the same p_args.
        /// </summary>
        public static bool InvokeAllMembers<T>(this BoolDelegate<T> p_boolDelegate,
                                               BoolDelegateOperation p_operation,
                                               T p_args)
        {
            if (p_boolDelegate != null)
            {
                foreach (System.Delegate vMember in p_boolDelegate.GetInvocationList())
                {
                    if (p_operation == BoolDelegateOperation.AllTrue)
                    {
                        if (!(bool)vMember.DynamicInvoke(p_args))
                            return false;
                    }
                    else if (p_operation == BoolDelegateOperation.AllFalse)
                    {
                        if ((bool)vMember.DynamicInvoke(p_args))
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Folds member results into an accumulator that starts at 0, applying the operation once
        /// per member in subscription order: members returning 2 then 3 give 5 for Sum and -5 for
        /// Difference. A null delegate returns 0.
        /// </summary>
        public static float InvokeAllMembers(this FloatDelegate p_floatDelegate, MathDelegateOperation p_operation)
        {
            float returnValue = 0f;

            if (p_floatDelegate != null)
            {
                foreach (System.Delegate vMember in p_floatDelegate.GetInvocationList())
                {
                    // There is no default case, so for an operation value outside the enum the
                    // members are never invoked and the result stays 0.
                    switch (p_operation)
                    {
                        case MathDelegateOperation.Sum:
                            returnValue += (float)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Difference:
                            returnValue -= (float)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Quotient:
                            returnValue /= (float)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Product:
                            returnValue *= (float)vMember.DynamicInvoke();
                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Generic form of the float fold: it starts from the same 0 and calls each member with the
        /// same p_args.
        /// </summary>
        public static float InvokeAllMembers<T>(this FloatDelegate<T> p_floatDelegate,
                                                MathDelegateOperation p_operation,
                                                T p_args)
        {
            float returnValue = 0f;

            if (p_floatDelegate != null)
            {
                foreach (System.Delegate vMember in p_floatDelegate.GetInvocationList())
                {
                    switch (p_operation)
                    {
                        case MathDelegateOperation.Sum:
                            returnValue += (float)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Difference:
                            returnValue -= (float)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Quotient:
                            returnValue /= (float)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Product:
                            returnValue *= (float)vMember.DynamicInvoke(p_args);
                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Integer form of the float fold, starting at 0 and returning 0 for a null delegate:
        /// members returning 4 and 1 give 5 for Sum and -5 for Difference.
        /// </summary>
        public static int InvokeAllMembers(this IntDelegate p_intDelegate, MathDelegateOperation p_operation)
        {
            int returnValue = 0;

            if (p_intDelegate != null)
            {
                foreach (System.Delegate vMember in p_intDelegate.GetInvocationList())
                {
                    switch (p_operation)
                    {
                        case MathDelegateOperation.Sum:
                            returnValue += (int)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Difference:
                            returnValue -= (int)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Quotient:
                            returnValue /= (int)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Product:
                            returnValue *= (int)vMember.DynamicInvoke();
                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Generic integer fold; p_args is passed unchanged to every member.
        /// </summary>
        public static int InvokeAllMembers<T>(this IntDelegate<T> p_intDelegate,
                                              MathDelegateOperation p_operation,
                                              T p_args)
        {
            int returnValue = 0;

            if (p_intDelegate != null)
            {
                foreach (System.Delegate vMember in p_intDelegate.GetInvocationList())
                {
                    switch (p_operation)
                    {
                        case MathDelegateOperation.Sum:
                            returnValue += (int)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Difference:
                            returnValue -= (int)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Quotient:
                            returnValue /= (int)vMember.DynamicInvoke(p_args);
                            break;
                        case MathDelegateOperation.Product:
                            returnValue *= (int)vMember.DynamicInvoke(p_args);
                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// This is an iterator, so nothing runs at the call. Each member is invoked only when
        /// enumeration reaches it, and its enumerator is yielded as one element rather than
        /// flattened. When the result is run as a Unity coroutine, each yielded enumerator runs as
        /// a nested coroutine to completion before the next member is invoked.
        /// </summary>
        public static IEnumerator InvokeAllMembers(this IEnumeratorDelegate p_enumeratorDelegate)
        {
            // The null check also runs lazily, on the first MoveNext; a null delegate yields an
            // empty sequence.
            if (p_enumeratorDelegate != null)
            {
                foreach (System.Delegate enumerator in p_enumeratorDelegate.GetInvocationList())
                {
                    yield return (IEnumerator)enumerator.DynamicInvoke();
                }
            }
        }

        /// <summary>
        /// Componentwise fold from Vector2.zero: with members returning (1, 2) and (3, 4), Sum
        /// gives (4, 6) and Difference gives (-4, -6). A null delegate returns Vector2.zero.
        /// </summary>
        public static Vector2 InvokeAllMembers(this Vector2Delegate p_vector2Delegate, MathDelegateOperation p_operation)
        {
            var vector2 = Vector2.zero;

            if (p_vector2Delegate != null)
            {
                foreach (System.Delegate vMember in p_vector2Delegate.GetInvocationList())
                {
                    switch (p_operation)
                    {
                        case MathDelegateOperation.Sum:
                            vector2 += (Vector2)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Difference:
                            vector2 -= (Vector2)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Quotient:
                            vector2 /= (Vector2)vMember.DynamicInvoke();
                            break;
                        case MathDelegateOperation.Product:
                            vector2 *= (Vector2)vMember.DynamicInvoke();
                            break;
                    }
                }
            }

            return vector2;
        }
    }
}
