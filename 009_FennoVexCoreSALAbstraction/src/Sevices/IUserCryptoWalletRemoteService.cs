/*
 * Fetches the CryptoWalletDto for one currency code; the call accepts a cancellation token.
 */
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IUserCryptoWalletRemoteService
    {
        Task<CryptoWalletDto> GetCryptoWalletAsync(CurrencyCode currency, CancellationToken ct);
    }
}
