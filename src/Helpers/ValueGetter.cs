/*
 * Picks items of a requested reference type out of a mixed object sequence by runtime type test,
 * so subclasses and implementers match too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElleLia.Helpers
{

    public static class ValueGetter
    {
        public static TSpecificItem GetItem<TSpecificItem>(IEnumerable<object> p_items, bool p_throwError) where TSpecificItem : class
        {
            // Null or empty input returns null before p_throwError is checked, so no exception is
            // raised in that case.
            object[] itemArray = p_items?.ToArray();

            if (itemArray == null || itemArray.Length == 0)
                return null;

            foreach (var obj in itemArray)
            {
                // The first match in sequence order wins.
                if (obj is TSpecificItem item)
                    return item;
            }

            if (p_throwError)
                throw new NullReferenceException($"Element of type <color=red>\"{typeof(TSpecificItem)}\"</color> couldn't be found!");

            return null;
        }

        public static TSpecificItem[] GetItems<TSpecificItem>(IEnumerable<object> p_items, bool p_throwError) where TSpecificItem : class
        {
            object[] itemArray = p_items?.ToArray();

            if (itemArray == null || itemArray.Length == 0)
                return null;

            // Capacity is the input length, the most matches there can be.
            var returnItems = new List<TSpecificItem>(itemArray.Length);

            foreach (var obj in itemArray)
            {
                if (obj is TSpecificItem item)
                    returnItems.Add(item);
            }

            // When items are present but none match and p_throwError is false, the result is an
            // empty array rather than null.
            if (returnItems.Count == 0 & p_throwError)
                throw new NullReferenceException($"Element of type <color=red>\"{typeof(TSpecificItem)}\"</color> couldn't be found!");

            return returnItems.ToArray();
        }
    }
}
