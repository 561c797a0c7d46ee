/*
 * Bootstraps the MvvmCross Android app. CreateApp fills the IoC container with platform services
 * and returns App. The other overrides then supply the view presenter, the debug trace, custom
 * binding factories and the value converter assemblies. InitializeLastChance runs last: it hooks
 * the PIN overlay to the return-from-background event, enables FCM token refresh, and loads CA
 * certificates from assets into the certificate validation service. It then installs a
 * process-wide ServicePointManager callback that checks every TLS server certificate with
 * ValidateCertificate. Registration order matters: IBuildConfiguration, IErrorTracker and
 * ICertificateValidationService are each registered before the code that resolves them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using Android.Content;
using Android.OS;
using Android.Widget;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Acr.UserDialogs;

using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.AL.Implementation.BuildConfiguration;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services.UserDialogs;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Droid.FCM;
using FennoVex.Droid.Providers;
using FennoVex.Droid.Services;
using FennoVex.Droid.Services.AutoSmsParser;
using FennoVex.Droid.Services.Certificate;
using FennoVex.Droid.Services.PictureChoosing;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions.WebException;

using MvvmCore.Helpers;

using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Localization;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Droid;
using MvvmCross.Platform.Platform;

namespace FennoVex.Droid
{
    public class Setup : MvxAndroidSetup
    {
        /// <summary>
        /// Kept for reading the package version code in CreateApp.
        /// </summary>
        private readonly Context _context;

        public Setup(Context applicationContext) : base(applicationContext)
        {
            _context = applicationContext;
        }

        private void InitializeFcm()
        {
            var manager = TokenRefresher.Instance;
            manager.Enable();
        }

        /// <summary>
        /// Reads the whole asset file into memory, builds an X509Certificate2 from the bytes and
        /// registers it with the service as a trusted authority; a missing asset throws out of
        /// InitializeLastChance.
        /// </summary>
        private static void AddCertificateAutority(ICertificateValidationService certificateService, string cartificateFileName)
        {
            var globals = Mvx.Resolve<IMvxAndroidGlobals>();
            var caCertInput = globals.ApplicationContext.Assets.Open(cartificateFileName);
            X509Certificate2 caCert;
            using (var ms = new System.IO.MemoryStream())
            {
                caCertInput.CopyTo(ms);
                var caCertBytes = ms.ToArray();
                caCert = new X509Certificate2(caCertBytes);
            }
            certificateService.AddCertificateAuthority(caCert);
        }

        private static ICertificateValidationService InitializeCertificateValidationService(string[] certificatesFileNames)
        {
            // Resolves the singleton registered in CreateApp, so the certificates added here are
            // seen by the same instance the validation callback uses.
            var certificatesValidationService = Mvx.Resolve<ICertificateValidationService>();
            foreach (var certificateName in certificatesFileNames)
            {
                AddCertificateAutority(certificatesValidationService, certificateName);
            }
            return certificatesValidationService;
        }

        /// <summary>
        /// Extracts the host name from the object the TLS callback passes as sender: a raw string,
        /// an HttpRequestMessage's URI host, or an HttpWebRequest's Host. Any other type throws,
        /// and ValidateCertificate then returns false.
        /// </summary>
        private static string GetHost(object sender)
        {
            if (sender is string)
            {
                return (string)sender;
            }

            if (sender is HttpRequestMessage)
            {
                return ((HttpRequestMessage)sender).RequestUri.Host;
            }

            if (sender is HttpWebRequest)
            {
                return ((HttpWebRequest)sender).Host;
            }

            throw new ArgumentException("Invalid type: sender");
        }

        /// <summary>
        /// Decides acceptance per host. Whitelisted hosts are accepted before any certificate
        /// check. The configured server host is checked by the service against the loaded
        /// authorities, regardless of sslPolicyErrors. Another host whose only error is a name
        /// mismatch goes to ValidateHost. Any other host passes only if the platform reported no
        /// error. Every exception is logged, and the result is false.
        /// </summary>
        public static bool ValidateCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors,
            ICertificateValidationService certificateService, IBuildConfiguration buildConfiguration)
        {
            var validationResult = false;
            var prodServerHost = buildConfiguration.ServerHost;
            try
            {
                var serverRequestHost = GetHost(sender);

                // A null or empty host goes into the catch block, so the result is false.
                if (string.IsNullOrEmpty(serverRequestHost))
                {
                    throw new ArgumentException("Invalid argument: sender");
                }

                if (buildConfiguration.SSLWhiteListServerUrls != null && buildConfiguration.SSLWhiteListServerUrls.Contains(serverRequestHost))
                {
                    return true;
                }

                // Exact, case-sensitive string comparison with the configured server host.
                var isMainServerRequest = serverRequestHost == prodServerHost;

                if (isMainServerRequest)
                {
                    X509Certificate2 certificate2 = new X509Certificate2(certificate);
                    validationResult = certificateService.ValidateCertificate(certificate2);
                }
                else if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch)
                {
                    return certificateService.ValidateHost(new X509Certificate2(certificate), serverRequestHost);
                }
                else
                {
                    // For example, RemoteCertificateChainErrors on a non-main host gives false,
                    // and None gives true.
                    validationResult = sslPolicyErrors == SslPolicyErrors.None;
                }
            }
            catch (Exception ex)
            {
                // validationResult is assigned only as the last step of each branch, so the false
                // it holds here is what the method returns after any exception.
                Mvx.Resolve<IErrorTracker>().RegisterException(ex);
                Mvx.Warning($"certificate check result: {validationResult}, exception: {ex.StackTrace}");
            }
            return validationResult;
        }

        private static void SetServerSertificateValidationCallback(ICertificateValidationService certificateService)
        {
            // The callback is global to the process and replaces any earlier one;
            // IBuildConfiguration is resolved on each call rather than captured.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
            {
                IBuildConfiguration buildConfiguration = Mvx.Resolve<IBuildConfiguration>();
                return ValidateCertificate(sender, certificate, chain, sslPolicyErrors,
                    certificateService, buildConfiguration);
            };
        }
        
        private static void InitilizeServerCertificateValidation(string[] certificatesFileNames)
        {
            // The service is filled with certificates before the callback that depends on it is
            // installed.
            var certificateService = InitializeCertificateValidationService(certificatesFileNames);
            SetServerSertificateValidationCallback(certificateService);
        }

        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                // Relies on the base property returning an IList; otherwise toFill is null and the
                // Add throws. The localization converter assembly is added so that
                // MvxLanguageConverter is found during converter registration.
                var toFill = base.ValueConverterAssemblies as IList;
                toFill.Add(typeof(MvxLanguageConverter).Assembly);
                return toFill.Cast<Assembly>();
            }
        }

		private void RegisterBuildConfigurationDependentTypes()
		{
			// Registered first because InitializeAppCenterServices and the certificate callback
			// both resolve IBuildConfiguration.
			Mvx.ConstructAndRegisterSingleton<IBuildConfiguration, ProdBuildConfiguration>();

			Mvx.RegisterType<IPinOverlayServiceConfig, ProductionPinOverlayServiceConfig>();
			Mvx.RegisterType<IAnalyticsLogger, DevSocialNetworkService>();
		}

		private void InitializeAppCenterServices()
        {
            var buildConfig = Mvx.Resolve<IBuildConfiguration>();
            // Starts App Center Analytics and Crashes with the Android app id from the build
            // configuration; this needs the registration done just before.
            AppCenter.Start(buildConfig.TroubleshootingAppId_Android, typeof(Analytics), typeof(Crashes));
        }

        protected override IMvxApplication CreateApp()
        {
            // Takes the first two characters of the system locale string, e.g. "en_US" becomes
            // "en", and passes them to App.
            var language = Android.Content.Res.Resources.System.Configuration.Locale.ToString().Substring(0, 2);
            RegisterBuildConfigurationDependentTypes();
            Mvx.RegisterType<IErrorTracker, AppCenterErrorTracker>();

			InitializeAppCenterServices();

			// Resolves IErrorTracker, so the registration two lines above must come first.
			Mvx.RegisterSingleton<ISecureStorageService>(new AndroidKeyStoreSecureStorage(CustomApplication.Instance, Mvx.Resolve<IErrorTracker>()));
			AndroidKeyStoreSecureStorage.StoragePasswordString = new string(new[] { 'S', 'T', 'O', 'R', 'A', 'G', 'E', '_', 'P', 'A', 'S', 'S', 'W', 'O', 'R', 'D' });
			Mvx.RegisterType<ISystemService, SystemService>();
			Mvx.LazyConstructAndRegisterSingleton<IVerificationMessageRetriever, VerificationSmsRetriever>();
			Mvx.RegisterType<IHashService, HashService>();
			Mvx.RegisterType<ISimpleLogger, SimpleLogger>();
			Mvx.RegisterType<ISocialNetworkService, DevSocialNetworkService>();
			Mvx.RegisterType<IPictureChoosingService, PictureChoosingService>();
			// The factory overloads of RegisterSingleton build the instance on first resolve and
			// reuse it afterwards.
			Mvx.RegisterSingleton<ICertificateValidationService>(() => { return new CertificateValidationService(); });
			Mvx.RegisterSingleton<IUserDialogs>(() => { return UserDialogs.Instance; });
			// The cast runs when the service is first resolved and throws there if
			// UserDialogs.Instance does not implement IPinBlockingUserDialogs.
			Mvx.RegisterSingleton<IPinBlockingUserDialogs>(() => { return (IPinBlockingUserDialogs)UserDialogs.Instance;  });
			Mvx.RegisterType<IStartScreenShower, StartScreenShower>();
			// Read once at startup and captured by the BuildVersionProvider factory below.
			var versionCode = _context.PackageManager.GetPackageInfo(_context.ApplicationContext.PackageName, 0).VersionCode.ToString();

			Mvx.RegisterSingleton<IBuildVersionProvider>(() => { return new Providers.BuildVersionProvider(versionCode);  });

			Mvx.RegisterType<IWebExceptionAdapterCreator, WebExceptionAdapterCreator>();
			Mvx.LazyConstructAndRegisterSingleton<IClipboardService, ClipboardService>();
			Mvx.RegisterType<INativeTimer, Services.Timer.Timer>();
			Mvx.LazyConstructAndRegisterSingleton<IWeb3DsViewClientCreator, Web3DsViewClientCreator>();
			Mvx.LazyConstructAndRegisterSingleton<IFCMTokenService, TokenRefresherWrapper>();
			Mvx.LazyConstructAndRegisterSingleton<IEmailValidator, Stuff.DroidEmailValidator>();
			// Three separate LocalStorage instances back the settings, view-model state and user
			// data interfaces.
			Mvx.RegisterSingleton<ISettingsProvider>(new LocalStorage(CustomApplication.Instance));
			Mvx.RegisterSingleton<IViewModelStateProvider>(new LocalStorage(CustomApplication.Instance));
			Mvx.RegisterSingleton<IUserDataProvider>(new LocalStorage(CustomApplication.Instance));
			Mvx.LazyConstructAndRegisterSingleton<IBase64ToImageConverter, Base64ToBitmapConverter>();
			Mvx.LazyConstructAndRegisterSingleton<IHttpClientCreatorSwitcher, Services.HttpClients.HttpClientCreatorSwitcher>();
			Mvx.LazyConstructAndRegisterSingleton<IMonoHttpClientCreator, Services.HttpClients.HttpClientCreator>();
			Mvx.LazyConstructAndRegisterSingleton<IModernHttpClientCreator, Services.HttpClients.ModernHttpClientCreator>();

			// Chooses the HTML text setter by API level: HTMLTextViewSetter from SDK 24 up,
			// HTMLTextViewSetterOld below.
			if ((int)Build.VERSION.SdkInt >= 24)
			{
				Mvx.RegisterType<ITextViewSetter, HTMLTextViewSetter>();
			}
			else
			{
				Mvx.RegisterType<ITextViewSetter, HTMLTextViewSetterOld>();
			}


			return new App(language);
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new CustomPresenter(AndroidViewAssemblies);
			// Registered as a singleton so that code resolving IMvxAndroidViewPresenter gets this
			// same presenter instance.
			Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            return presenter;
        }

        protected override IMvxTrace CreateDebugTrace() => new DebugTrace();

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // AppCompat factories go first, then the base ones, then the named custom bindings,
            // such as "HasAlias" on ImageButton and the two SeekBar progress bindings.
            MvxAppCompatSetupHelper.FillTargetFactories(registry);
            base.FillTargetFactories(registry);
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageButton>("HasAlias", imgButton => new AliasBinding(imgButton)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("HelpType", imageView => new HelpBinding(imageView)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("MenuItemType", imageView => new MenuItemImageBinding(imageView)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("FiatSeekbarProgress2Digits", seekBar => new Bindings.FiatSeekbarProgress2DigitsBinding(seekBar)));
            registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("CryptoSeekbarProgress", seekBar => new Bindings.CryptoSeekbarProgressBinding(seekBar)));
        }

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();

			var pinOverlay = Mvx.Resolve<IPinOverlayService>();
			// The PIN overlay is notified each time the app comes back from the background.
			CustomApplication.Instance.WasInBackgroundListener.OnReturnFromBackground += pinOverlay.OnReturnFromBackground;

            InitializeFcm();

			// Asset file names of the CA certificates, loaded in this order; each must exist in
			// the APK assets.
			string[] _files = new string[]
			{
				"ca-23.11.21.crt",
				"ca-15.09.21.crt",
				"ca-22.11.21.crt",
				"ca-24.08.21.crt",
				"ca-28.10.20.crt",
				"ca-23.10.19.crt",
				"ca-30.10.18.crt",
				"ca-29.01.18.crt",
				"ca-sec.fennovex.pro.crt",
				"ca-test.fennovex.pro.crt",
				"ca-aws.fennovex.pro.crt"
			};
			InitilizeServerCertificateValidation(_files);
		}
    }
}
