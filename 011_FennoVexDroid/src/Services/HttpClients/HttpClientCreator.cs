/*
 * Builds the HTTP clients used for network calls on Android and picks which builder to use for a
 * given URL. HttpClientCreator uses a managed HttpClientHandler whose server-certificate callback
 * delegates to Setup.ValidateCertificate with the certificate service and build configuration.
 * ModernHttpClientCreator uses a native message handler instead, and both wrap the result in
 * CustomHttpClient. HttpClientCreatorSwitcher chooses between them by Android version and host
 * name. The wrappers translate Java exceptions into the app's own exception types, so callers see
 * cancellation, trust failure or an unreachable network instead of platform errors.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Implementation;
using FennoVex.Core.SAL.Implementation;
using FennoVex.Droid.Services.Certificate;
using ModernHttpClient;
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Droid.Services.HttpClients
{
	public class CustomHttpClient : AbstractFxHttpClient
	{
		public CustomHttpClient(HttpClient httpClient)
			: base(httpClient)
		{ }

		/// <summary>
		/// A Java socket error is rethrown as TaskCanceledException, so callers handle it the same
		/// way as a cancelled or timed-out request.
		/// </summary>
		public override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			HttpResponseMessage response = null;

			try
			{
				response = await _httpClient.SendAsync(request, cancellationToken);
			}
			catch (Java.Net.SocketException)
			{
				throw new TaskCanceledException();
			}

			return response;
		}
	}

	public class HttpClientCreator : AbstractFxHttpClientCreator, IMonoHttpClientCreator
	{
		private ICertificateValidationService _certificateService;
		private IBuildConfiguration _buildConfiguration;

		public HttpClientCreator(IBuildConfiguration buildConfiguration, ICertificateValidationService certificateService)
			: base(buildConfiguration)
		{
			_buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
			_certificateService = certificateService ?? throw new ArgumentNullException(nameof(certificateService));
		}

		public override IFxHttpClient Create()
		{

			HttpClientHandler httpClientHandler = new HttpClientHandler
			{
				UseDefaultCredentials = true
			};

			// Runs for every TLS handshake on clients from this creator; the lambda captures the
			// service and configuration fields set in the constructor.
			httpClientHandler.ServerCertificateCustomValidationCallback = (request, certificate, chain, sslPolicyErrors) =>
			{
				return Setup.ValidateCertificate(request, certificate, chain, sslPolicyErrors, _certificateService, _buildConfiguration);
			};

			var newClient = base.Create(httpClientHandler);

			return new CustomHttpClient(newClient);
		}
	}

	public class ModernHttpClientCreator : AbstractFxHttpClientCreator, IModernHttpClientCreator
	{
		public ModernHttpClientCreator(IBuildConfiguration buildConfiguration)
			: base(buildConfiguration)
		{ }

		public override IFxHttpClient Create()
		{
			CustomNativeMessageHandler customNativeMessageHandler = new CustomNativeMessageHandler(_buildConfiguration);
			var newClient = base.Create(customNativeMessageHandler);

			return new CustomHttpClient(newClient);
		}
	}

    public class CustomNativeMessageHandler : BaseCustomHttpHandler
    {
        public CustomNativeMessageHandler(IBuildConfiguration buildConfiguration)
            : base(new NativeMessageHandler(false, true), buildConfiguration) { }

        /// <summary>
        /// Catch order matters: SSLPeerUnverifiedException derives from Java's IOException, so it
        /// must be caught first to be reported as a trust failure.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
     CancellationToken cancellationToken)
        {

            HttpResponseMessage response = null;
            try
            {
                response = await base.SendAsync(request, cancellationToken);
            }
            catch (Javax.Net.Ssl.SSLPeerUnverifiedException)
            {
                throw new FennoVex.Core.SAL.Abstraction.Exceptions.ServerTrustFailureException();
            }
            catch (Java.IO.IOException e)
            {
                // Checked first so that a request the caller cancelled is not reported as a trust
                // or network failure.
                if (cancellationToken.IsCancellationRequested)
                    throw new TaskCanceledException();

                if (e.InnerException is Java.Security.Cert.CertificateException)
                {
                    throw new FennoVex.Core.SAL.Abstraction.Exceptions.ServerTrustFailureException();
                }

                throw new FennoVex.Core.SAL.Abstraction.Exceptions.NetworkIsUnreachableException();
            }

            return response;
        }
    }

    public class HttpClientCreatorSwitcher : IHttpClientCreatorSwitcher
	{
		private IMonoHttpClientCreator _httpClientCreator;
		private IModernHttpClientCreator _modernHttpClientCreator;

		public HttpClientCreatorSwitcher(IBuildConfiguration buildConfiguration,
			IMonoHttpClientCreator httpClientCreator,
			IModernHttpClientCreator modernHttpClientCreator)
		{
			_httpClientCreator = httpClientCreator ?? throw new ArgumentNullException(nameof(httpClientCreator));
			_modernHttpClientCreator = modernHttpClientCreator ?? throw new ArgumentNullException(nameof(modernHttpClientCreator));
		}

		public IHttpClientCreator GetAppropriateHttpClientCreator(string url)
		{
			// Below Lollipop (API 21) the managed client is always used and the URL is not parsed
			// at all, so an invalid URL only throws on newer versions.
			if ((int)Android.OS.Build.VERSION.SdkInt < (int)Android.OS.BuildVersionCodes.Lollipop)
			{
				return _httpClientCreator;
			}

			// new Uri throws for a null, relative or malformed URL.
			var uri = new Uri(url);

			// For example, a host such as dev_box gets the managed client, while a host without an
			// underscore falls through to the native one.
			if (uri.Host.Contains(@"_")) // необходимо для адресов с локальным хостом, иначе ошибка платформы
			{
				return _httpClientCreator;
			}
			return _modernHttpClientCreator;
		}
	}
}
