/*
 * Maps the current currency code to the remote services factory serving it.
 */
using FennoVex.ApiShared;

namespace FennoVex.Core.SAL.Abstraction
{
    public interface IRemoteServicesFactoryProvider
    {
        IRemoteServicesFactory Provide(CurrencyCode currentCurrency);
    }
}
