using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	/// User turnovers
	/// </summary>
	[Description("User turnovers")]
	public class TurnoversInfo
	{
		/// <summary>
		/// Transaction type
		/// </summary>
		[Description("Transaction type")]
		public string TransactionType { get; set; }

		/// <summary>
		/// Amount BTC
		/// </summary>
		[Description("Amount BTC")]
		public decimal Amount { get; set; }

		/// <summary>
		/// CurrencyCode
		/// </summary>
		[Description("CurrencyCode")]
		public string SourceCode { get; set; }

		/// <summary>
		/// Amount currency
		/// </summary>
		[Description("Amount currency")]
		public decimal SourceAmount { get; set; }
	}
}
