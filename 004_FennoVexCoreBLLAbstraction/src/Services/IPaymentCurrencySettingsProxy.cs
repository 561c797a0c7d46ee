/*
 * Gives the minimum and maximum payment sum for a payment currency paired with an app currency;
 * InvalidateCache is its only member that takes no currency.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IPaymentCurrencySettingsProxy
    {
        void InvalidateCache();

        decimal GetMaxPaymentCurrencySum(Currency paymentCurrency, Currency appCurrency);
        decimal GetMinPaymentCurrencySum(Currency paymentCurrency, Currency appCurrency);
    }
}
