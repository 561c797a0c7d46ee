using System.Globalization;

namespace FennoVex.Droid
{
    /// <summary>
    /// Money sums as text and back, with a dot as the decimal separator.
    /// </summary>
    public static class NumericToStringConverter
    {
        public static string DecimalToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts a comma for the dot and grouping spaces, e.g. "1 500,5" gives 1500.5; text that
        /// doesn't parse gives zero.
        /// </summary>
        public static decimal StringToDecimal(string value)
        {
            decimal result;
            if (decimal.TryParse(value?.Replace(',', '.').Replace(" ", string.Empty), NumberStyles.Number,
                CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            return decimal.Zero;
        }
    }
}
