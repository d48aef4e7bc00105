/*
 * Invokes each subscriber of an Action separately, so a handler that throws is logged instead of
 * silently skipping the rest.
 */
using System;
using UnityEngine;

namespace ElleLia.Utility

{
    public static class ActionExtensions
    {
        public static bool SafeInvoke(this Action p_action, bool p_breakOnException)
        {
            if (p_action == null)
                return true;

            // With p_breakOnException true, the first failure returns false and later subscribers
            // are not called. Otherwise every subscriber runs and the result is true.
            foreach (Delegate targetMember in p_action.GetInvocationList())
            {
                if (targetMember == null)
                    continue;

                try
                {
                    // DynamicInvoke wraps a handler's exception in TargetInvocationException, so
                    // the logged exception holds the original as its inner exception.
                    targetMember.DynamicInvoke();
                }
                catch (Exception e)
                {
                    Debug.LogError($"Unhanded exception thrown on invoking {targetMember.Method.Name}!!");
                    Debug.LogException(e);
                    if (p_breakOnException)
                        return false;
                }
            }

            return true;
        }
    }
}
