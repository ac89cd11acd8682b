/*
 * Typed reads from untyped dictionaries and values such as parsed JSON, falling back to a default
 * instead of throwing.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Common
{
    public static class DictionaryExtensions
    {
        public static T GetValue<T>(this IDictionary dict, object key)
        {
            // A null dictionary, a null key and an absent key all give default(T) without any
            // conversion.
            if (dict == null || key == null || !dict.Contains(key))
                return default(T);
            return ConvertTo(dict[key], default(T));
        }

        // Numbers from JSON come as long or double; they are converted to the asked type.
        internal static T ConvertTo<T>(object value, T defaultValue)
        {
            if (value == null)
                return defaultValue;
            if (value is T)
                return (T)value;
            // A long 3 asked as int becomes 3 through ChangeType, and "abc" asked as int throws
            // inside and gives the default. A type that is not IConvertible, such as IDictionary,
            // only comes back when the value already is one.
            if (!(value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return defaultValue;
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
