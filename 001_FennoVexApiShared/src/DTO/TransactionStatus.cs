using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	/// <summary>
	///     Status of a previously performed transaction
	/// </summary>
	[Description("Status of a previously performed transaction")]
	public class TransactionStatus
	{
		/// <summary>
		///     Transaction ID/handle
		/// </summary>
		[Description("Transaction ID/handle")]
		public string Handle { get; set; }
	}
}
