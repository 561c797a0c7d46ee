/*
 * Payload for exchange order events; it does not derive from EventArgs. OrderId and Status are
 * nullable fields, and Error is an exception property.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;
    using System.Collections.Generic;

    public class ExchangeOrderDtosEventArgs
    {
        public int? OrderId;
        public ExchangeOrderTransactionStatus? Status;
        public List<ExchangeOrderDto> Orders;
        public Exception Error { get; set; }
    }
}
