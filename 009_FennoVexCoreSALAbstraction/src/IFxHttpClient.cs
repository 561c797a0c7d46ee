/*
 * Gives access to an HttpClient and to a SendAsync that takes a request message and a cancellation
 * token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction
{
    public interface IFxHttpClient
    {
        HttpClient GetHttpClient();

        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}
