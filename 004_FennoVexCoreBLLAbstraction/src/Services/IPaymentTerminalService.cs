/*
 * Fetches a personal code string for a currency asynchronously, with an optional cancellation
 * token.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IPaymentTerminalService
    {
        Task<string> GetPersonalCodeAsync(Currency currency, CancellationToken ct = default);
    }
}
