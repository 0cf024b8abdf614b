/*
 * Converts loosely typed values to int, bool or byte. Null or DBNull returns the caller's default,
 * and any other value goes to Convert, which throws when the value cannot be converted.
 */
using System;

namespace MigrationSupport.DataLib
{
    public static class ObjectExtensions
    {
        public static int ToInt32OrDefault(this object value, int defaultValue = 0)
        {
            if (value == null || value is DBNull) return defaultValue;
            // Example: "12" gives 12, and 2.5 gives 2 because Convert rounds to even; a value
            // outside Int32's range throws OverflowException.
            return Convert.ToInt32(value);
        }

        public static bool ToBooleanOrDefault(this object value, bool defaultValue = false)
        {
            if (value == null || value is DBNull) return defaultValue;
            return Convert.ToBoolean(value);
        }

        public static byte ToByteOrDefault(this object value, byte defaultValue = 0)
        {
            if (value == null || value is DBNull) return defaultValue;
            return Convert.ToByte(value);
        }
    }
}
