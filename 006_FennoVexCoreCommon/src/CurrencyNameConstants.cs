/*
 * Keeps the currency names as constants and lists their values through reflection.
 */
namespace FennoVex.Core.Common
{
    using System.Collections.Generic;
    using System.Reflection;

    public static class CurrencyNameConstants
    {
        public const string Ethereum = "Ethereum";
        public const string Tether = "Tether";
        public const string Bitcoin = "Bitcoin";
        public const string Litecoin = "Litecoin";
        public const string Rubles = "RUB";
        public const string USDollars = "US Dollars";

        public static List<string> GetAll()
        {
            var result = new List<string>();
            // With no binding flags, GetFields returns the public fields, here the six constants,
            // in no guaranteed order.
            var fields = typeof(CurrencyNameConstants).GetFields();

            foreach (var fieldInfo in fields)
            {
                // GetRawConstantValue works only on const fields, so adding a non-const public
                // field would make this throw.
                result.Add(fieldInfo.GetRawConstantValue().ToString());
            }

            return result;
        }
    }
}
