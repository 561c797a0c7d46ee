/*
 * A fee quote with an expiry time, a signature string, an operation type, a currency and a
 * transaction type.
 */
using System;

namespace FennoVex.ApiShared.DTO
{
	public class ClientFeeToken
	{
		public decimal Fee { get; set; }
		public DateTime ExpiresOn { get; set; }
		public string Signature { get; set; }
		public int OperationType { get; set; }
		public CurrencyCode Currency { get; set; }
		public TransactionType TransactionType { get; set; }
	}
}
