/*
 * Event data carrying an optional order id, an error and a list of orders.
 */
using System.Collections.Generic;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class ExchangeOrderEventArgs
    {
        public int? OrderId { get; set; }

        public System.Exception Error { get; set; }

        public List<ExchangeOrder> Orders;
    }
}
