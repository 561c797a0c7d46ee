/*
 * Navigation parameter object pairing an ExchangeOrder with the crypto and fiat balances, rate,
 * total price and fee model that go with it, plus an IsCreation flag.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class OrderNavigation
    {
        public ExchangeOrder Order { get; set; }
        public decimal CryptoBalance { get; set; }
        public decimal FiatBalance { get; set; }
        public decimal Rate { get; set; }
        public decimal TotalPrice { get; set; }
        public FeeModel FeeModel { get; set; }
        public bool IsCreation { get; set; }
    }
}
