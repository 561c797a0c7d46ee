/*
 * Sits in front of a TimeoutHandler that wraps the given handler, as AbstractFxHttpClientCreator
 * chains them. A TimeoutException from the inner chain is replaced by one whose message is the
 * localized "ServerUnavailable" text.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Implementation;
using MvvmCross.Localization;

namespace FennoVex.Core.SAL.Implementation {
	public class FxHttpHandler : BaseCustomHttpHandler {
		public FxHttpHandler(HttpMessageHandler httpMessageHandler, IBuildConfiguration buildConfiguration) 
			: base(new TimeoutHandler(httpMessageHandler, buildConfiguration), buildConfiguration) { }


		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
			HttpResponseMessage responseMessage = default;

			try {
				responseMessage = await base.SendAsync(request, cancellationToken);
			}
			catch (System.TimeoutException) {
				throw new System.TimeoutException(TextSource.GetText("ServerUnavailable"));
			}

			return responseMessage;
		}
	}
}
