using System;
using System.Globalization;

namespace AssemblyCSharp
{
    /// <summary>
    /// Number formats for counts and prices, with thousands separators: 1500 shows as "1,500".
    /// </summary>
    public static class FormatUtils
    {
        //---------------------------
        /// <summary>
        /// A cost without sign: -1500 and 1500 both show as "1,500".
        /// </summary>
        public static string FormatCostNoSign(this long _value)
        {
            return Math.Abs(_value).ToString("#,0", CultureInfo.InvariantCulture);
        }
        //---------------------------
        /// <summary>
        /// A whole count: 1500 shows as "1,500".
        /// </summary>
        public static string FormatPickCoin(this long _value)
        {
            return _value.ToString("#,0", CultureInfo.InvariantCulture);
        }
        //---------------------------
        /// <summary>
        /// A count that may have a fraction, to one decimal place: 1500 shows as "1,500", 33.33
        /// as "33.3".
        /// </summary>
        public static string FormatPickCoin(this double _value)
        {
            return _value.ToString("#,0.#", CultureInfo.InvariantCulture);
        }
    }
}
