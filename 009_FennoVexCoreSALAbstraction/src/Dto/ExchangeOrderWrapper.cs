/*
 * Pairs an order id with a list of ExchangeOrderDto entries.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System.Collections.Generic;

    public class ExchangeOrderWrapper
    {
        public int OrderId { get; set; }
        public List<ExchangeOrderDto> Data { get; set; }
    }
}
