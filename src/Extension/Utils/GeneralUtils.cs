/*
 * Shared helpers for assertions, one-shot callback calls, destroying and nulling a reference, and
 * parsing strings. ConvertTo is the common path by which HashParameters.Get and the Hashtable and
 * ArrayList extensions turn stored objects into typed values or fall back to a default.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Game.Extension.Utils
{
    public static class GeneralUtils
    {
        public static void Assert(bool condition, string message = null)
        {
            if (!condition)
            {
                // For example, GetInterface fails with "Assertion failed: No screen prefab for X".
                throw new InvalidOperationException("Assertion failed" + (message == null ? "" : ": " + message));
            }
        }

        /// <summary>
        /// Calls the action; with clear, the variable is emptied first so the call may set a new one.
        /// </summary>
        public static void Invoke(ref Action action, bool clear = true)
        {
            // The copy is taken before clearing so that the call still happens after the variable
            // is emptied.
            Action call = action;
            if (clear)
            {
                action = null;
            }
            if (call != null)
            {
                call();
            }
        }

        public static void Invoke<T>(ref Action<T> action, T arg, bool clear = true)
        {
            Action<T> call = action;
            if (clear)
            {
                action = null;
            }
            // The ref has already been cleared here, so the non-ref overload is called only with
            // the copy, which fires it once.
            Invoke(call, arg, false);
        }

        public static void Invoke<T>(Action<T> action, T arg, bool clear)
        {
            if (action != null)
            {
                action(arg);
            }
        }

        public static void Destroy<T>(ref T obj) where T : class
        {
            // Non-Unity objects are only dropped from the variable, while Unity objects are handed
            // to Object.Destroy.
            if (obj is UnityEngine.Object)
            {
                UnityEngine.Object.Destroy(obj as UnityEngine.Object);
            }
            obj = null;
        }

        public static bool IsStringEqual(this string a, string b)
        {
            return string.Equals(a, b, StringComparison.Ordinal);
        }

        public static string[] SplitString(this string s, char separator)
        {
            return s.Split(separator);
        }

        public static int ToInt(this string s)
        {
            int value;
            // A failed parse gives 0, the same as "0". For example, "12abc" and "1,000" both give
            // 0, because NumberStyles.Integer allows no thousands separator.
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static T Get<T>(this Hashtable table, string key, T defaultValue = default(T))
        {
            return table.ContainsKey(key) ? ConvertTo(table[key], defaultValue) : defaultValue;
        }

        public static T Get<T>(this ArrayList list, int index)
        {
            // An index out of range throws from the ArrayList indexer rather than returning the
            // default.
            return ConvertTo(list[index], default(T));
        }

        /// <summary>
        /// The value as T, converting between number widths; the default when it is null or of another kind.
        /// </summary>
        public static T ConvertTo<T>(object value, T defaultValue)
        {
            // A null value fails both tests, so it returns defaultValue.
            if (value is T)
            {
                return (T)value;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                // For example, a long 5 requested as an int becomes 5, and a double 2.7 becomes 3.
                // A value out of range, or text such as "abc" requested as an int, throws instead
                // of returning the default.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }
    }
}
