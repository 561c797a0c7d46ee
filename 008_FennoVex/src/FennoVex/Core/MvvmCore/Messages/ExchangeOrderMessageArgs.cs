/*
 * Payload shared by the order create/edit and buy messages: an order Id (null for a new order),
 * crypto and fiat amounts, rate and fee model.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class ExchangeOrderMessageArgs
    {
        public int? Id { get; set; }

        public decimal CryptoAmount { get; set; }
        
        public decimal FiatAmount { get; set; }

        public decimal Rate { get; set; }
        public FeeModel FeeModel { get; set; }
    }
}
