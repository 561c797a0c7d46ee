/*
 * Maps each of four currency enum values to a fixed display name. RUB maps to its own code rather
 * than to a spelled-out name.
 */
using System;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.Services
{
    public sealed class CurrencyNamesService : ICurrencyNamesService
    {
        public string GetCurrencyName(Currency currency)
        {
            switch (currency)
            {
                case Currency.BTC:
                    return "Bitcoin";
                case Currency.LTC:
                    return "Litecoin";
                case Currency.RUB:
                    return "RUB";
                case Currency.USD:
                    return "US Dollars";
                // Any other Currency value throws ArgumentException, with the parameter name
                // passed as the message text.
                default:
                    throw new ArgumentException(nameof(currency));
            }
        }
    }
}
