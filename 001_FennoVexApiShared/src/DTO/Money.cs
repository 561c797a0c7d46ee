using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	/// Sum is nullable so an omitted amount can be told apart from zero.
	/// </summary>
	public class Money
	{
		/// <summary>
		///     Amount in satoshi or cent
		/// </summary>
		[Description("The sum of money [number/decimal]")]
		public decimal? Sum { get; set; }

		/// <summary>
		///     Currency code in UN/CEFACT format
		///     See: ftp://ftp.unicc.org/trade/cefact/untdid/d07b/tree/6345_d07b.htm
		/// </summary>
		public CurrencyCode Code { get; set; }
	}
}
