/*
 * Describes a crypto address by its currency, the address, a free-text description and a transfer
 * type. The currency is XBT unless it is set.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	public class AddressDescription
	{
		/// <summary>
		///     Currency code in UN/CEFACT format
		///     See: ftp://ftp.unicc.org/trade/cefact/untdid/d07b/tree/6345_d07b.htm
		/// </summary>
		public CurrencyCode Currency { get; set; } = CurrencyCode.XBT;

		[Description("Bitcoin/Litecoin address")]
		public string Address { get; set; }

		[Description("Address description")]
		public string Description { get; set; }
		public TransferTypes TransferType { get; set; }
	}
}
