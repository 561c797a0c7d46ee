/*
 * Looks up currency info by enum value, integer or string, and lists the currencies accepted for
 * payment.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface ICurrencyInfoService
    {
        List<CurrencyInfo> GetAvailablePaymentCurrencies();
        CurrencyInfo GetCurrencyInfo(Currency currency);
        CurrencyInfo GetCurrencyInfo(int currency);
        CurrencyInfo GetCurrencyInfo(string currency);
    }
}
