/*
 * Navigation parameter object for a buy order: an optional Id (null when none is given), crypto
 * balance, rate, fiat amount, fee model and fiat currency.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class OrderBuyNavigation
    {
        public int? Id { get; set; }
        public decimal CryptoBalance { get; set; }
        public decimal Rate { get; set; }
        public decimal FiatAmount { get; set; }
        public FeeModel FeeModel { get; set; }
        public Currency FiatCurrency { get; set; }
    }
}
