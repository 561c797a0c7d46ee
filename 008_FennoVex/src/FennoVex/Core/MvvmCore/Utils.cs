using System.Globalization;
using System.Linq;
using System.Text;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Formatting of money sums as the screens show them.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Groups the whole part by thousands with spaces, e.g. "1234567.5" gives "1 234 567.5";
        /// the fraction stays as it is.
        /// </summary>
        public static string SplitMoneySumIntoGroups(this string sum)
        {
            if (string.IsNullOrEmpty(sum))
            {
                return sum;
            }

            sum = RemoveMoneySumSplittingIntoGroups(sum);
            var fractionStart = sum.IndexOfAny(new[] { '.', ',' });
            var whole = fractionStart < 0 ? sum : sum.Substring(0, fractionStart);
            var fraction = fractionStart < 0 ? string.Empty : sum.Substring(fractionStart);

            var grouped = new StringBuilder();
            for (int i = 0; i < whole.Length; i++)
            {
                if (i > 0 && (whole.Length - i) % 3 == 0 && char.IsDigit(whole[i - 1]))
                {
                    grouped.Append(' ');
                }
                grouped.Append(whole[i]);
            }

            return grouped + fraction;
        }

        /// <summary>
        /// Undoes SplitMoneySumIntoGroups.
        /// </summary>
        public static string RemoveMoneySumSplittingIntoGroups(this string sum)
        {
            return sum?.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Drops the group-separator commas of a formatted number, e.g. "1,234.56" gives
        /// "1234.56"; where the comma is the decimal separator, the last one stays.
        /// </summary>
        public static string RemoveRedundantCommas(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            var decimalComma = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? s.LastIndexOf(',') : -1;
            return new string(s.Where((c, i) => c != ',' || i == decimalComma).ToArray());
        }
    }
}
