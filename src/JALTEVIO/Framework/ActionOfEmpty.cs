/*
 * Cached do-nothing delegates for zero to three parameters, so callers can pass a non-null
 * callback without creating a new delegate each time. Each generic form holds one instance per set
 * of type arguments.
 */
using System;

namespace JALTEVIO.Framework
{
    public static class ActionOfEmpty<T>
    {
        public static readonly Action<T> Empty = _Empty;

        private static void _Empty(T param) { }
    }

    public static class ActionOfEmpty<T, U>
    {
        public static readonly Action<T, U> Empty = _Empty;

        private static void _Empty(T param1, U param2) { }
    }

    public static class ActionOfEmpty<T, U, V>
    {
        public static readonly Action<T, U, V> Empty = _Empty;

        private static void _Empty(T param1, U param2, V param3) { }
    }

    public class ActionOfEmpty
    {
        public static readonly Action Empty = _Empty;

        private static void _Empty() { }
    }
}
