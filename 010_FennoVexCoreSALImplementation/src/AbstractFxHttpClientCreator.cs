/*
 * Builds HttpClient instances whose requests first pass through an FxHttpHandler wrapped around a
 * handler that a subclass supplies. Subclasses implement the parameterless Create and build the
 * client through the protected overload.
 */
using System;
using System.Net.Http;
using System.Threading;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation {
	public abstract class AbstractFxHttpClientCreator : IHttpClientCreator {
		protected readonly IBuildConfiguration _buildConfiguration;
		public abstract IFxHttpClient Create();

		public AbstractFxHttpClientCreator(IBuildConfiguration buildConfiguration) {
			_buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
		}

		protected HttpClient Create(HttpMessageHandler httpMessageHandler) {
			if (httpMessageHandler == null) {
				throw new ArgumentNullException(nameof(httpMessageHandler));
			}

			// Passing false means disposing the client leaves the handler chain undisposed. The
			// infinite Timeout stops HttpClient's own limit from cancelling requests, so any time
			// limit must come from the handler chain.
			return new HttpClient(new FxHttpHandler(httpMessageHandler, _buildConfiguration), false) {
				Timeout = Timeout.InfiniteTimeSpan
			};
		}
	}
}
