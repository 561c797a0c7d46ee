/*
 * Turns a scanned payment string into a wallet address and an optional amount. First, commas
 * become dots and leading currency names are stripped. Then a pattern picks out the address and
 * the value after ?amount=, whose decimal mark is rewritten to the current UI culture's separator.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;

namespace FennoVex.Core.AL.Implementation
{
	public class CurrencyQrCodeParser : ICurrencyQrCodeParser
	{
		public CurrencyQrCodeParser()
		{
		}

		public CryptoCurrencyQRCodeData Parse(string qrString)
		{
            string decimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

            string normalizedQrString = RemovePrefixesFromQRString(qrString);

			string address = null;
            string amount = null;

            // The pattern is not anchored, so it takes the first run of word characters as the
            // address. For abc123?amount=0,5, normalized to abc123?amount=0.5, group 1 is abc123
            // and group 3 is 0.5, which becomes 0,5 under a comma culture.
            Match match = _regex.Match(normalizedQrString);

            if (match.Success)
            {
                address = match.Groups[1].Value;

                if(match.Groups[3] != null)
                {
                    amount = match.Groups[3].Value // value
                        .Replace(",", decimalSeparator)
                        .Replace(".", decimalSeparator);
                }
            }
            else
            {
                // With no word characters to match, the whole normalized string is kept as the
                // address.
                address = normalizedQrString;
            }

            return new CryptoCurrencyQRCodeData()
            {
				WalletAddress = address,
				Amount = amount
			};
		}

		private string RemovePrefixesFromQRString(string qrString)
		{
			string replaceWith = string.Empty;

			qrString = qrString.Replace(',', '.');

            foreach(string currency in CurrencyNameConstants.GetAll())
            {
                // Removes a known currency name leading the string, together with an optional
                // colon and spaces, case-insensitively; the address after it stays whole.
                Regex regex = new Regex($"^\\s*{currency}\\s*[:]?\\s*", RegexOptions.IgnoreCase);

                qrString = regex.Replace(qrString, replaceWith);
            }

			return qrString;
		}

        private static Regex _regex = new Regex(@"\s*(\w+)\s*(\?\s*amount\s*=\s*(\d+(\.\d+)?|(\.\d+)))?");
    }
}
