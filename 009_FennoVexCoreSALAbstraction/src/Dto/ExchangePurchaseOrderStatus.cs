namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class ExchangePurchaseOrderStatus
    {
        /// <summary>
        /// Gets or sets the id of the created exchange order.
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// Gets or sets the status of the created exchange order.
        /// </summary>
        public ExchangeOrderTransactionStatus Status { get; set; }
    }
}
