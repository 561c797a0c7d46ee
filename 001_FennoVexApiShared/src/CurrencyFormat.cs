/*
 * Holds display format strings and a smallest unit, Cent, for four currency codes, and rounds
 * amounts to whole multiples of that unit by dividing by Cent, rounding and multiplying back.
 */
using System.Collections.Generic;

namespace FennoVex.ApiShared
{
	public class CurrencyFormat
	{
		public static IReadOnlyDictionary<CurrencyCode, CurrencyFormat> KnownFormats =
			new Dictionary<CurrencyCode, CurrencyFormat>
			{
				{
					CurrencyCode.XBT, new CurrencyFormat
					{
						FullFormat = "0.00000000",
						ZeroFormat = "0.00",
						ShortFormat = "0.########",
						Cent = 0.00000001M,
						DecimalPlaces = 8
					}
				},
				{
					CurrencyCode.LTC, new CurrencyFormat
					{
						FullFormat = "0.00000000",
						ZeroFormat = "0.00",
						ShortFormat = "0.########",
						Cent = 0.00000001M,
						DecimalPlaces = 8
					}
				},
				{
					CurrencyCode.RUB, new CurrencyFormat
					{
						FullFormat = "0.00",
						ZeroFormat = "0.00",
						ShortFormat = "0.##",
						Cent = 0.01M,
						DecimalPlaces = 2
					}
				},
				{
					CurrencyCode.USD, new CurrencyFormat
					{
						FullFormat = "0.00",
						ZeroFormat = "0.00",
						ShortFormat = "0.##",
						Cent = 0.01M,
						DecimalPlaces = 2
					}
				}
			};

		public decimal Cent { get; set; }
		public string FullFormat { get; set; }
		public string ShortFormat { get; set; }
		public string ZeroFormat { get; set; }
		public int DecimalPlaces { get; set; }

		public decimal Truncate(decimal amount)
		{
			// Rounds toward zero: with Cent 0.01, 12.349 becomes 1234.9, then 1234, then 12.34,
			// and -12.349 gives -12.34.
			return decimal.Truncate(amount / Cent) * Cent;
		}

		public decimal Ceiling(decimal fee)
		{
			// Rounds up, so a fee never falls below its exact value: 0.001 with Cent 0.01 becomes
			// 0.1, then 1, then 0.01.
			return decimal.Ceiling(fee / Cent) * Cent;
		}
	}
}
