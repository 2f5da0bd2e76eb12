/*
 * Extension helpers. Yield wraps one item in a sequence, and SafeInvoke calls an action only when
 * it is not null, so raising an event with no subscribers does nothing.
 */
using System;
using System.Collections.Generic;

namespace Utility
{
    static class Utility
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static void SafeInvoke(this Action action)
        {
            if (action != null)
                action();
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg)
        {
            if (action != null)
                action(arg);
        }
    }
}
