/*
 * Event data with an optional order id and an optional transaction status.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class ExchangePurchaseOrderStatusEventArgs
    {
        public int? OrderId { get; set; }

        public ExchangeOrderTransactionStatus? Status { get; set; }
    }
}
