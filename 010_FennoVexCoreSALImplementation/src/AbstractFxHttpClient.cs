/*
 * Holds one HttpClient, refuses null at construction, hands the client out unchanged and forwards
 * each send to it. Subclasses may override SendAsync to act around the call.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction;

namespace FennoVex.Core.SAL.Implementation {
	/// <summary>
	/// Base for the client wrappers: sends through the wrapped HttpClient.
	/// </summary>
	public abstract class AbstractFxHttpClient : IFxHttpClient {
		protected readonly HttpClient _httpClient;

		protected AbstractFxHttpClient(HttpClient httpClient) {
			_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
		}

		public HttpClient GetHttpClient() {
			return _httpClient;
		}

		/// <summary>
		/// The request and token pass through as given, with no retry or error mapping here.
		/// </summary>
		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
			return _httpClient.SendAsync(request, cancellationToken);
		}
	}
}
