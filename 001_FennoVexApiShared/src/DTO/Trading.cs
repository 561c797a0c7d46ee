/*
 * One trade record. It links a transaction, an order, a buyer and a seller by integer ids. It also
 * holds the rate, the total amount and separate buyer and seller amounts, the currency, a password
 * string, the creation time and an external address.
 */
using System;

namespace FennoVex.ApiShared.DTO
{
	public class Trading
	{
		public int TransactionId { get; set; }
		public int OrderId { get; set; }
		public int BuyerId { get; set; }
		public int SellerId { get; set; }
		public decimal Rate { get; set; }
		public decimal TransactionAmount { get; set; }
		public decimal BuyerAmount { get; set; }
		public decimal SellerAmount { get; set; }
		public CurrencyCode CurrencyCode { get; set; }
		public string Password { get; set; }
		public DateTime Created { get; set; }
		public string ExternalAddress { get; set; }
	}
}
