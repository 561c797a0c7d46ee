using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation
{
	/// <summary>
	/// Gives each request 100 seconds, as HttpClient would; the client's own timeout is switched
	/// off. A request that runs out of time ends in TimeoutException, one cancelled by the caller
	/// stays a cancellation.
	/// </summary>
	public class TimeoutHandler : BaseCustomHttpHandler
	{
		private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(100);

		public TimeoutHandler(HttpMessageHandler innerHandler, IBuildConfiguration buildConfiguration)
			: base(innerHandler, buildConfiguration)
		{
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				timeoutSource.CancelAfter(RequestTimeout);
				try
				{
					return await base.SendAsync(request, timeoutSource.Token);
				}
				catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
				{
					throw new TimeoutException();
				}
			}
		}
	}
}
