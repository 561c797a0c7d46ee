using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Exchange rate
	/// </summary>
	public class ExchangeRate
	{
		/// <summary>
		/// Rate reads as one unit of From costs Rate units of To.
		/// </summary>
		public CurrencyCode From { get; set; }

		public CurrencyCode To { get; set; }

		/// <summary>
		///     1 to Rate
		/// </summary>
		/// <remarks>
		///     BTC in USD
		/// </remarks>
		public decimal Rate { get; set; }

		[Description("RFC 3339 5.6 date-time [string/date-time]")]
		public string Timestamp { get; set; }

		/// <summary>
		/// Sent back with a transfer or purchase; a stale or mismatched token gives
		/// InvalidFxRateToken.
		/// </summary>
		[Description("A token issued by the server to ensure exchange rate recency of a transfer attempt [string]")]
		public string RecencyToken { get; set; }
	}
}
