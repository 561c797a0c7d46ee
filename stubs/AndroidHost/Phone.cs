// Stands in for the phone itself: it starts the app the way Android does (the application object,
// the plug-ins, Setup.CreateApp's registrations in their order, App.Initialize, the app start),
// using the app's own Droid classes wherever the Android stand-in lets them run, and the device
// stand-ins of Device.cs for the key store, App Center and the picture gallery.
using System;
using System.Globalization;
using System.IO;
using Acr.UserDialogs;
using Android.Runtime;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services.UserDialogs;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions.WebException;
using FennoVex.Droid;
using FennoVex.Droid.Bootstrap;
using FennoVex.Droid.Providers;
using FennoVex.Droid.Services;
using FennoVex.Droid.Services.AutoSmsParser;
using FennoVex.Droid.Services.Certificate;
using FennoVex.Droid.Services.PictureChoosing;
using MvvmCore.Helpers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;

namespace AndroidHost
{
    /// <summary>
    /// One phone with the app on it.
    /// </summary>
    public class Phone
    {
        private Phone(Screen screen)
        {
            Screen = screen;
        }

        public Screen Screen { get; }

        /// <summary>
        /// Closes the app: every screen goes to the back and away.
        /// </summary>
        public void Stop()
        {
            Screen.CloseAll();
        }

        /// <summary>
        /// Starts the app. The server is rootUrl, else the setting FENNOVEX_ROOT_URL, else the local
        /// backend; what the phone keeps between starts lives in deviceDirectory, else the setting
        /// FENNOVEX_DEVICE_DIR, else a folder under the system's temp folder.
        /// </summary>
        public static Phone Start(string rootUrl = null, string deviceDirectory = null, TextWriter output = null)
        {
            output = output ?? Console.Out;
            deviceDirectory = deviceDirectory ?? Environment.GetEnvironmentVariable("FENNOVEX_DEVICE_DIR") ?? Path.Combine(Path.GetTempPath(), "fennovex-device");
            Directory.CreateDirectory(deviceDirectory);
            // The Android stand-in keeps shared preferences in this folder, and the app's database
            // goes to the documents folder of the app's home, as on the phone.
            Environment.SetEnvironmentVariable("FENNOVEX_DEVICE_DIR", deviceDirectory);
            Environment.SetEnvironmentVariable("HOME", deviceDirectory);
            Directory.CreateDirectory(Path.Combine(deviceDirectory, "Documents"));

            // A phone always has a locale with a country; where the process has none, it is the
            // phone's default, English (United States).
            if (string.IsNullOrEmpty(CultureInfo.CurrentCulture.Name))
            {
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            }

            MvxSimpleIoCContainer.Initialize();
            new JsonPluginBootstrap().Run();
            new MessengerPluginBootstrap().Run();
            new NetworkPluginBootstrap().Run();
            new ResourceLoaderPluginBootstrap().Run();
            new JsonLocalizationPluginBootstrap().Run();
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvvmCross.Plugins.ResourceLoader.MvxFileResourceLoader(AppContext.BaseDirectory));

            var screen = new Screen(output);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screen);
            Mvx.RegisterSingleton<MvvmCross.Plugins.PictureChooser.IMvxPictureChooserTask>(new DeviceGallery(screen));
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(screen);
            Mvx.RegisterType<IMvxViewModelLoader, MvxDefaultViewModelLoader>();
            UserDialogs.Instance = new ConsoleUserDialogs(screen);

            var application = new CustomApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();

            var app = CreateApp(rootUrl, output, deviceDirectory);
            app.Initialize();

            // Setup.InitializeLastChance: returning from the background goes through the PIN
            // overlay, and the push-token refresher is enabled.
            // The listener is one per process; a new start in the same process replaces the
            // previous start's handler, as a new process would.
            var pinOverlay = Mvx.Resolve<IPinOverlayService>();
            CustomApplication.Instance.WasInBackgroundListener.OnReturnFromBackground = null;
            CustomApplication.Instance.WasInBackgroundListener.OnReturnFromBackground += pinOverlay.OnReturnFromBackground;
            FennoVex.Droid.FCM.TokenRefresher.Instance.Enable();
            // Web3DSecureFragment: its web view reports where it goes to the page's client.
            screen.WebViewClients = viewModel => viewModel is Web3DSecureViewModel page ? Mvx.Resolve<IWeb3DsViewClientCreator>().Create(page) : null;
            // BankCardFragment hands its view model the analytics logger, started with the
            // application context.
            screen.ViewCreated = viewModel =>
            {
                if (viewModel is BankCardViewModel card)
                {
                    var logger = Mvx.Resolve<IAnalyticsLogger>();
                    logger.Init(CustomApplication.Instance);
                    card.SetFacebookAnalyticsLoggerCommand.Execute(logger);
                }
            };
            screen.ReturnedFromBackground = millis => CustomApplication.Instance.WasInBackgroundListener.OnReturnFromBackground?.Invoke(millis);

            Mvx.Resolve<IMvxAppStart>().Start();
            screen.Settle();
            return new Phone(screen);
        }

        /// <summary>
        /// Setup.CreateApp's registrations, in its order.
        /// </summary>
        private static App CreateApp(string rootUrl, TextWriter output, string deviceDirectory)
        {
            var language = Android.Content.Res.Resources.System.Configuration.Locale.ToString().Substring(0, 2);

            Mvx.RegisterSingleton<IBuildConfiguration>(new HostBuildConfiguration(rootUrl));
            Mvx.RegisterType<IPinOverlayServiceConfig, ProductionPinOverlayServiceConfig>();
            Mvx.RegisterType<IAnalyticsLogger, DevSocialNetworkService>();
            Mvx.RegisterSingleton<IErrorTracker>(new ConsoleErrorTracker(output));

            Mvx.RegisterSingleton<ISecureStorageService>(new DeviceSecureStorage(deviceDirectory));
            Mvx.RegisterType<ISystemService, SystemService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationMessageRetriever, VerificationSmsRetriever>();
            Mvx.RegisterType<IHashService, HashService>();
            Mvx.RegisterType<ISimpleLogger, SimpleLogger>();
            Mvx.RegisterType<ISocialNetworkService, DevSocialNetworkService>();
            Mvx.RegisterType<IPictureChoosingService, PictureChoosingService>();
            Mvx.RegisterSingleton<ICertificateValidationService>(() => new CertificateValidationService());
            Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
            Mvx.RegisterSingleton<IPinBlockingUserDialogs>(() => (IPinBlockingUserDialogs)UserDialogs.Instance);
            Mvx.RegisterType<IStartScreenShower, StartScreenShower>();
            Mvx.RegisterSingleton<IBuildVersionProvider>(() => new BuildVersionProvider("1"));

            Mvx.RegisterType<IWebExceptionAdapterCreator, WebExceptionAdapterCreator>();
            Mvx.LazyConstructAndRegisterSingleton<IClipboardService, ClipboardService>();
            Mvx.RegisterType<INativeTimer, FennoVex.Droid.Services.Timer.Timer>();
            Mvx.LazyConstructAndRegisterSingleton<IWeb3DsViewClientCreator, Web3DsViewClientCreator>();
            Mvx.LazyConstructAndRegisterSingleton<IFCMTokenService, FennoVex.Droid.FCM.TokenRefresherWrapper>();
            Mvx.LazyConstructAndRegisterSingleton<IEmailValidator, FennoVex.Droid.Stuff.DroidEmailValidator>();
            Mvx.RegisterSingleton<ISettingsProvider>(new LocalStorage(CustomApplication.Instance));
            Mvx.RegisterSingleton<IViewModelStateProvider>(new LocalStorage(CustomApplication.Instance));
            Mvx.RegisterSingleton<IUserDataProvider>(new LocalStorage(CustomApplication.Instance));
            Mvx.LazyConstructAndRegisterSingleton<IBase64ToImageConverter, Base64ToBitmapConverter>();
            Mvx.LazyConstructAndRegisterSingleton<IHttpClientCreatorSwitcher, FennoVex.Droid.Services.HttpClients.HttpClientCreatorSwitcher>();
            Mvx.LazyConstructAndRegisterSingleton<IMonoHttpClientCreator, FennoVex.Droid.Services.HttpClients.HttpClientCreator>();
            Mvx.LazyConstructAndRegisterSingleton<IModernHttpClientCreator, FennoVex.Droid.Services.HttpClients.ModernHttpClientCreator>();
            Mvx.RegisterType<ITextViewSetter, HTMLTextViewSetterOld>();

            return new App(language);
        }
    }
}
