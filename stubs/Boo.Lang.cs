// Replacement for the Boo runtime (Boo.Lang), which no registry serves: the callable interface and the
// conversions of Boo.Lang.Runtime.RuntimeServices that the converted scripts call, and nothing more.
using System;
using System.Globalization;

namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>
        /// Boxed numbers are equal by value whatever their types; anything else by Equals, so strings compare by
        /// their characters.
        /// </summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null)
                return lhs == rhs;
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static bool UnboxBoolean(object value)
        {
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }

        /// <summary>null, false and zero are false; everything else is true.</summary>
        public static bool ToBool(object value)
        {
            if (value == null)
                return false;
            if (value is bool b)
                return b;
            if (IsNumber(value))
                return Convert.ToDouble(value) != 0;
            return true;
        }

        /// <summary>A value plus a string is their text joined, e.g. 0.5f and "x" give "0.5x".</summary>
        public static string op_Addition(object lhs, string rhs)
        {
            return Convert.ToString(lhs, CultureInfo.InvariantCulture) + rhs;
        }

        private static bool IsNumber(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }
    }
}
