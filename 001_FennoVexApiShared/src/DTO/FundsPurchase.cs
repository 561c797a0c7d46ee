/*
 * Purchase input: source and target money, a rate recency token, the card session and a fee token,
 * bundled in one object.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	public class FundsPurchase
	{
		[Description("A token issued by the server to ensure exchange rate recency of a transfer attempt [string]")]
		public string RecencyToken { get; set; }

		public Money SourceMoney { get; set; }
		public Money TargetMoney { get; set; }
		public FundsPurchaseSession Session { get; set; }
		public ClientFeeToken FeeToken { get; set; }
	}
}
