/*
 * Reports server availability as a string-to-bool map, and a maximum wait time for each currency.
 */
using FennoVex.ApiShared;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface ISystemStatusRemoteService
    {
        Task<Dictionary<string, bool>> IsServerAvaliable();
        Task<TimeSpan> GetMaximumWaitTime(CurrencyCode currencyCode);
    }
}
