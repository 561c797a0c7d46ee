/*
 * Transfer input: a Money sum and code, extended with a description, a fee token, a transfer type
 * and details.
 */
using System.ComponentModel;

namespace FennoVex.ApiShared.DTO
{
	public class FundsTransfer : Money
	{
		[Description("Address description")]
		public string Description { get; set; }

		public ClientFeeToken FeeToken { get; set; }
		public TransferTypes TransferType { get; set; }
		public string Details { get; set; }
	}
}
