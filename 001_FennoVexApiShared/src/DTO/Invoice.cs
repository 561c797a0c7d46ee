/*
 * Names a payment gateway and gives its invoice fields as key-object pairs.
 */
using System.Collections.Generic;

namespace FennoVex.ApiShared.DTO
{
	public class Invoice
	{
		public string PaymentGateway { get; set; }
		public IReadOnlyDictionary<string, object> InvoiceDetails { get; set; }
	}
}
