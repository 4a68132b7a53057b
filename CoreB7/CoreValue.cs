using System;
using System.Globalization;

namespace CoreB7
{
    /// <summary>
    /// Checks and parses numbers typed by the user, in the user's culture or with a dot.
    /// </summary>
    public static class CoreValue
    {
        public static bool IsNum(string Value)
        {
            return !String.IsNullOrWhiteSpace(Value) && Int32.TryParse(Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        public static bool IsDec(string Value)
        {
            return Try_Parse(Value, out _);
        }

        /// <summary>
        /// Not a number gives 0.
        /// </summary>
        public static double ParseDouble(string Value)
        {
            return Try_Parse(Value, out double Result) ? Result : 0;
        }

        public static decimal ParseDecimal(string Value)
        {
            return (decimal)ParseDouble(Value);
        }

        public static bool InvertBool(bool Value)
        {
            return !Value;
        }

        /// <summary>
        /// One decimal separator: a dot, or the culture's own ("70,5" where it writes a comma); group
        /// separators are not accepted, so "1.234,5" is not a number.
        /// </summary>
        static bool Try_Parse(string Value, out double Result)
        {
            Result = 0;
            if (String.IsNullOrWhiteSpace(Value))
            {
                return false;
            }
            string Separator = CoreRun.System_Culture.NumberFormat.NumberDecimalSeparator;
            string Text = Value.Trim().Replace(Separator, ".");
            if (Text.Contains(","))
            {
                return false;
            }
            return Double.TryParse(Text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out Result);
        }
    }
}
