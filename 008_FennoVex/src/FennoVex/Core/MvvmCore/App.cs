/*
 * Boots the MvvmCross application by filling the Mvx inversion-of-control container with the
 * services, mappers, gateways and view models the core needs, then hands a start object to the
 * framework. Initialize first registers classes found by naming convention, then the localisation
 * singletons, then a long run of explicit interface-to-class mappings. Only at the end does it
 * resolve three services and register AppStart. Most mappings are lazy, so nothing is built until
 * something resolves it. The order of the explicit lines therefore matters only where a later line
 * replaces an earlier one for the same interface, or where a line builds an object at once.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Balance;
using FennoVex.Core.BLL.Abstraction.Services.BankCards;
using FennoVex.Core.BLL.Abstraction.Services.Countries;
using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using FennoVex.Core.BLL.Abstraction.Services.QiwiWallet;
using FennoVex.Core.BLL.Abstraction.Services.Settings;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.BLL.Implementation.Services;
using FennoVex.Core.BLL.Implementation.Services.Balance;
using FennoVex.Core.BLL.Implementation.Services.BankCards;
using FennoVex.Core.BLL.Implementation.Services.Countries;
using FennoVex.Core.BLL.Implementation.Services.Exchange;
using FennoVex.Core.BLL.Implementation.Services.Messages;
using FennoVex.Core.BLL.Implementation.Services.PhoneNumberVerification;
using FennoVex.Core.BLL.Implementation.Services.QiwiWallet;
using FennoVex.Core.BLL.Implementation.Services.Setting;
using FennoVex.Core.BLL.Implementation.Services.Settings;
using FennoVex.Core.BLL.Implementation.Services.Transfer;
using FennoVex.Core.DAL.Abstraction.Database;
using FennoVex.Core.DAL.Abstraction.Repositories;
using FennoVex.Core.DAL.Abstraction.UnitOfWork;
using FennoVex.Core.DAL.Implemantation.Database;
using FennoVex.Core.DAL.Implemantation.Repositories.Country;
using FennoVex.Core.DAL.Implemantation.UnitOfWork;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.Sevices.Country;
using FennoVex.Core.SAL.Abstraction.Sevices.Exchange;
using FennoVex.Core.SAL.Abstraction.Sevices.QiwiWallet;
using FennoVex.Core.SAL.Abstraction.Sevices.VerificationPhone;
using FennoVex.Core.SAL.Implementation;
using FennoVex.Core.SAL.Implementation.Mappers;
using FennoVex.Core.SAL.Implementation.Rest;
using FennoVex.Core.SAL.Implementation.Sevices;
using FennoVex.Core.SAL.Implementation.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Balance;
using FennoVex.Core.SAL.Implementation.Sevices.CryptoWallet;
using FennoVex.Core.SAL.Implementation.Sevices.ClientFee;
using FennoVex.Core.SAL.Implementation.Sevices.Country;
using FennoVex.Core.SAL.Implementation.Sevices.FundsSending;
using FennoVex.Core.SAL.Implementation.Sevices.Messages;
using FennoVex.Core.SAL.Implementation.Sevices.Order;
using FennoVex.Core.SAL.Implementation.Sevices.PhoneVerification;
using FennoVex.Core.SAL.Implementation.Sevices.QiwiWallet;
using FennoVex.Core.SAL.Implementation.Sevices.RecentAddress;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.SAL.Implementation.Sevices.Setting;
using FennoVex.Core.SAL.Implementation.Sevices.SystemStatus;
using FennoVex.Core.SAL.Implementation.Sevices.TransactionsHistory;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCore.Services;
using MvvmCore.Services.Verification;
using MvvmCore.Services.Verification.MessageParser;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using MvvmCross.Core.ViewModels;
using MvvmCross.Localization;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.JsonLocalization;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.AL.Implementation;
using FennoVex.Core.AL.Implementation.FeeProvider;
using FennoVex.Core.AL.Implementation.TokenParser;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.BLL.Implementation.Services;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.MvvmCore.Timers;
using FennoVex.Core.MvvmCore.ViewModels;
using FennoVex.Core.MvvmCore.ViewModels.Menu.MenuItemList;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.Core.SAL.Implementation.Services;
using FennoVex.Core.Transfers.TransferGate;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// MvvmCross calls Initialize on this object during setup, and everything it registers lives in
    /// the static Mvx container from then on.
    /// </summary>
    public class App : MvxApplication
    {
        /// <summary>
        /// Language code used to load localised text. It stays null when the parameterless
        /// constructor is used, and then InitializeText skips loading resources.
        /// </summary>
        private readonly string _language;
        /// <summary>
        /// The value is only read later, inside InitializeText, so passing it here has no effect
        /// until Initialize runs.
        /// </summary>
        public App(string language)
        {
            _language = language;
        }

        /// <summary>
        /// Leaves _language null, so no text resources are loaded and LanguageStringService is
        /// built with a null language.
        /// </summary>
        public App()
        {
        }

        /// <summary>
        /// Puts the builder and its text provider into the container as ready-made singletons, so
        /// every later resolve returns these exact objects rather than building new ones.
        /// </summary>
        private void InitializeText()
        {
            var builder = new TextProviderBuilder();
            Mvx.RegisterSingleton<IMvxTextProviderBuilder>(builder);
            Mvx.RegisterSingleton<IMvxTextProvider>(builder.TextProvider);

            // string.IsNullOrEmpty covers both a null language from the parameterless constructor
            // and an empty string. In either case the builder stays registered, but without any
            // loaded resources.
            if (!string.IsNullOrEmpty(_language))
            {
                builder.LoadResources(_language);
            }

            // This is registered as a concrete instance after the convention scans in Initialize.
            // If a scanned class also claimed ILanguageStringService, this registration replaces
            // it, because the latest registration for an interface wins in the Mvx container.
            Mvx.RegisterSingleton<ILanguageStringService>(new LanguageStringService(_language));
        }
        /// <summary>
        /// Equates to ApplicationDelegate FinishedLaunching
        /// </summary>
        public override void Initialize()
        {
            // Convention registration maps every creatable class in this App's assembly
            // (non-abstract, with a public constructor) whose name ends in Service to each
            // interface it implements, and builds it only on its first resolve. It runs before the
            // explicit lines below, so any explicit mapping for the same interface replaces the
            // scanned one.
            CreatableTypes().
                EndingWith("Service").
              AsInterfaces().
              RegisterAsLazySingleton();

            // This is the same scan for class names ending in Wrapper. If SecureStorageWrapper is
            // picked up here, the explicit ISecureStorageWrapper line further down replaces that
            // mapping with its own lazy singleton.
            CreatableTypes().
                EndingWith("Wrapper").
                  AsInterfaces().
                  RegisterAsLazySingleton();

            // Runs after both scans, so the text singletons registered inside it replace any
            // scanned mapping for the same interfaces.
            InitializeText();
            // Unlike the lazy singletons below, RegisterType builds a new NotFullMenuItemList on
            // every resolve of AbstractMenuItemList, so no two resolves share a list.
            Mvx.RegisterType<AbstractMenuItemList, NotFullMenuItemList>();
            // Each LazyConstructAndRegisterSingleton call stores a factory that builds the class
            // on first resolve, filling its constructor parameters from the container, and then
            // keeps returning that same object. A dependency therefore only has to be registered
            // before the first resolve, not before this line.
            Mvx.LazyConstructAndRegisterSingleton<IRestService, RestService>();
            Mvx.LazyConstructAndRegisterSingleton<ITimerFactory,TimerFactory>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferMessagesGenerator, TransferMessagesGenerator>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferStatusCheckerPNEFactory, TransferStatusCheckerFactoryPNE>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferStatusCheckerRalnoTecFactory, TransferStatusCheckerFactoryRalnotec>();
            Mvx.LazyConstructAndRegisterSingleton<ITokenService, TokenService>();
            Mvx.LazyConstructAndRegisterSingleton<IAuthorizationService, AuthorizationService>();
            Mvx.LazyConstructAndRegisterSingleton<IPasswordRestoreService, PasswordRestoreService>();
            Mvx.LazyConstructAndRegisterSingleton<IPasswordValidationService, PasswordValidationService>();
            Mvx.LazyConstructAndRegisterSingleton<IInfoMessagesRemoteService, InfoMessagesRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<INewsRemoteService, NewsRemoteService>();
            // The three phone-number interfaces each get their own lazy singleton. These three
            // separate calls can create up to three PhoneNumberService objects, one per interface,
            // and they do not share instance state.
            Mvx.LazyConstructAndRegisterSingleton<IPhoneNumberValidator, PhoneNumberService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhoneNumberFormatter, PhoneNumberService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhoneNumberCodeValidator, PhoneNumberService>();
            Mvx.LazyConstructAndRegisterSingleton<IRegistrationService, RegistrationService>();
            Mvx.LazyConstructAndRegisterSingleton<IUserService, UserService>();
            Mvx.LazyConstructAndRegisterSingleton<IFeeService, FeeService>();
            Mvx.LazyConstructAndRegisterSingleton<ICurrencyNamesService, CurrencyNamesService>();
            Mvx.LazyConstructAndRegisterSingleton<INotificationService, NotificationService>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferService, TransferService>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferServicePNE, TransferServicePNE>();
            Mvx.LazyConstructAndRegisterSingleton<ITransferServiceRalnoTec, TransferServiceRalnoTec>();
            Mvx.LazyConstructAndRegisterSingleton<IReferralService, ReferralService>();
            Mvx.LazyConstructAndRegisterSingleton<IUserCryptoWalletRemoteService, UserCryptoWalletRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IReferralService, ReferralService>();
            Mvx.LazyConstructAndRegisterSingleton<IQiwiBankCardService, QiwiBankCardService>();
            Mvx.LazyConstructAndRegisterSingleton<IBankBINsRemoteService, QiwiBankBINsRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationService, VerificationService>();
            Mvx.LazyConstructAndRegisterSingleton<IInfoMessagesService, InfoMessagesService>();
            Mvx.LazyConstructAndRegisterSingleton<IPaymentTerminalService, PaymentTerminalService>();
            Mvx.LazyConstructAndRegisterSingleton<IPaymentTerminalRemoteService, PaymentTerminalRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationMessageParser, VerificationSmsParser>();
            Mvx.LazyConstructAndRegisterSingleton<IQiwiWalletService, QiwiWalletService>();
            Mvx.LazyConstructAndRegisterSingleton<IExchangeService, ExchangeService>();
            // ExchangeRemoteService is likewise built separately for each of these two interfaces.
            // Callers of the web-socket interface and of the remote-service interface hold
            // different objects, unless the class keeps state in static members.
            Mvx.LazyConstructAndRegisterSingleton<IExchangeOrdersWebSocketService, ExchangeRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IExchangeRemoteService, ExchangeRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IQiwiWalletRemoteService, QiwiWalletRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IRemoteServicesFactoryProvider, RemoteServicestFactoryProvider>();
            Mvx.LazyConstructAndRegisterSingleton<IALFactoryProvider, ALFactoryProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ISystemStatusRemoteService, SystemStatusRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ISettingsRemoteService, SettingRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinClientFeeRestService, BitcoinClientFeeRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBalanceListRemoteService, BalanceListRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinRecentAddressRestService, BitcoinRecentAddressRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinBalanceRestService, BitcoinBalanceRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinsSendingRestService, BitcoinsSendingRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinFeeProvider, BitcoinFeeProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ITokenParser, JWTParser>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinReserveRemoteService, BitcoinReserveRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IBitcoinTransactionsHistoryRemoteService, BitcoinTransactionsHistoryRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationRemoteService, VerificationRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationsMessageHandler, VerificationSmsHandler>();
            Mvx.LazyConstructAndRegisterSingleton<IBaseClientFeeRestService, BaseClientFeeRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinBalanceRestService, LitecoinBalanceRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinClientFeeRestService, LitecoinClientFeeRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinsSendingRestService, LitecoinsSendingRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinRecentAddressRestService, LitecoinRecentAddressRestService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinFeeProvder, LitecoinFeeProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinReserveRemoteService, LitecoinReserveRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<ILitecoinTransactionsHistoryRemoteService, LitecoinTransactionsHistoryRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IRubBalanceRestService, RubBalanceRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IRubRecentAddressRestService, RubRecentAddressRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IRublesSendingRestService, RublesSendingRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IRubClientFeeRestService, RubClientFeeRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IRubFeeProvider, RubFeeProvider>();
            Mvx.LazyConstructAndRegisterSingleton<IRubReserveRemoteService, RubReserveRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IRubTransactionsHistoryRemoteService, RubTransactionsHistoryRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IRatesService, RatesService>();
            Mvx.LazyConstructAndRegisterSingleton<IRatesRemoteService, RatesRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IRatesAnonimousService, RatesAnonimousService>();
            Mvx.LazyConstructAndRegisterSingleton<IRatesAnonimousRemoteService, RatesAnonimousRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IPhoneNumberVerificationMapper, PhoneNumberVerificationMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IInfoMessagesDataRetriever, InfoMessagesDataRetriever>();
            Mvx.LazyConstructAndRegisterSingleton<ISettingsService, SettingsService>();
            Mvx.LazyConstructAndRegisterSingleton<IExchangeBalanceRemoteService, ExchangeBalanceRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IExchangeBalanceService, ExchangeBalanceService>();
            Mvx.LazyConstructAndRegisterSingleton<IVerificationRemoteService, VerificationRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IPushNotificationService, PushNotificationRestService>();
            Mvx.LazyConstructAndRegisterSingleton<IPaymentCurrencySettingsProxy, PaymentCurrencySettingsProxy>();
            Mvx.LazyConstructAndRegisterSingleton<INewsService, NewsService>();
            // Mappers are keyed by their closed generic IMapper<TSource, TTarget> type. A consumer
            // asking for IMapper<CountryDto, Country> gets SalCountryMapper, while
            // IMapper<CountryEntity, Country> gets DalCountryMapper. Two mappers to the same
            // target never collide as long as their source types differ.
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.CountryDto, Country>, SalCountryMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.FeeDto, FeeModel>, SalFeeMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.ExchangeOrderDto, ExchangeOrder>, OrderMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.ExchangeOrderDto, ExchangeOrder>, OrderMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.DAL.Abstraction.Entities.CountryEntity, Country>, DalCountryMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.ApiShared.NetStandard.DTO.NewsHeaderModel, FennoVex.Core.SAL.Abstraction.Dto.NewsDto>, NewsDtoMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.ApiShared.NetStandard.DTO.NewsArticleModel, FennoVex.Core.SAL.Abstraction.Dto.NewsDto>, NewsDtoMapperArticle>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.NewsDto, News>, NewsMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.InfoMessageDto, InfoMessage>, InfoMessageMapper>();
            // The target here is the nullable Currency?, which is a different closed type from the
            // IMapper to Currency on the next line. The two registrations therefore do not replace
            // each other.
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.ApiShared.CurrencyCode, Currency?>, SalCurrencyMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency>, AlCurrencyMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.ApiShared.DTO.MessageInfo, FennoVex.Core.SAL.Abstraction.Dto.InfoMessageDto>, InfoMessageDtoMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto, ServerAdresses>, AlServerAdressesMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.ServerAdressesDto, FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto>, SalServerAdressesMapper>();
            Mvx.LazyConstructAndRegisterSingleton<IMapper<FennoVex.Core.SAL.Abstraction.Dto.FeaturesDto, FennoVex.Core.AL.Abstraction.Dto.FeaturesDto>, FeaturesMapper>();
            Mvx.LazyConstructAndRegisterSingleton<ISettingUpdater, CommonSettingUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IAcquirerErrorsSettingsUpdater, AcquirerErrorsSettingsUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IPaymentTerminalSettingsUpdater, PaymentTerminalSettingsUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IServerAddressesSettingsUpdater, ServerAdressesSettingsUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IFeaturesSettingsUpdater, FeaturesSettingsUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IPaymentCurrencySettingsUpdater, PaymentCurrencySettingsUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<ILiveChatUrlProvider, LiveChatUrlProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ILiveChatURLService, LiveChatService>();
            Mvx.LazyConstructAndRegisterSingleton<IIKYCUrlProvider, KYCUrlProvider>();
            // KYCService is also registered for IKYCService further down in a separate call, so
            // the two interfaces can end up with two distinct instances.
            Mvx.LazyConstructAndRegisterSingleton<IKYCUrlService, KYCService>();
            Mvx.LazyConstructAndRegisterSingleton<IKYCRemoteService, KYCRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IKYCService, KYCService>();
            // AccessTokenProvider serves both of these interfaces through two separate lazy
            // singletons. State set on the instance behind IAccessTokenProvider is not the state
            // seen through IAuthHeaderProvider unless the class keeps it outside the instance.
            Mvx.LazyConstructAndRegisterSingleton<IAccessTokenProvider, AccessTokenProvider>();
            Mvx.LazyConstructAndRegisterSingleton<IAuthHeaderProvider, AccessTokenProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ICurrencyQrCodeParser, CurrencyQrCodeParser>();
            Mvx.LazyConstructAndRegisterSingleton<IUserExistenceRemoteService, UserExistenceRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<IUserExistenceChecker, UserExistenceChecker>();
            Mvx.LazyConstructAndRegisterSingleton<ICurrencyInfoService, CurrencyInfoService>();
            Mvx.LazyConstructAndRegisterSingleton<ICountryRemoteService, CountryRemoteService>();
            Mvx.LazyConstructAndRegisterSingleton<ICountriesUpdater, CountriesUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<IAvailablePaymentCurrencyCodesUpdater, AvailablePaymentCurrencyCodesUpdater>();
            Mvx.LazyConstructAndRegisterSingleton<ICountryService, CountryService>();
            // Data-access objects are singletons as well, so the unit of work, the repository and
            // the database helper are each shared by every consumer that resolves them.
            Mvx.LazyConstructAndRegisterSingleton<IUnitOfWork, UnitOfWork>();
            Mvx.LazyConstructAndRegisterSingleton<ICountryRepository, CountryRepository>();
            Mvx.LazyConstructAndRegisterSingleton<IDatabaseHelper, DatabaseHelper>();
            Mvx.LazyConstructAndRegisterSingleton<ISecureStorageWrapper, SecureStorageWrapper>();
            Mvx.LazyConstructAndRegisterSingleton<IReferralRemoteService, ReferralRemoteService>();
            // The transfer gates use RegisterType, so each resolve returns a fresh gate and
            // nothing is shared between two callers, unlike the singleton services above.
            Mvx.RegisterType<ITransferGate, TransferGate>();
            Mvx.RegisterType<ITransferGatePNE, TransferGatePNE>();
            Mvx.RegisterType<ITransferGateRalnoTec, TransferGateRalnoTec>();
            // Registering ConstructorParameters as itself lets the container build it, filling its
            // own constructor from registered services, whenever it is resolved. A new object is
            // made each time.
            Mvx.RegisterType<BaseViewModel.ConstructorParameters, BaseViewModel.ConstructorParameters>();
            // Each resolve of these view model types through the container creates a new instance
            // rather than reusing an earlier one.
            Mvx.RegisterType<MainViewModel, MainViewModel>();
            Mvx.RegisterType<AddPhoneViewModel, AddPhoneViewModel>();
            // ConstructAndRegisterSingleton builds PinOverlayService immediately, not on first
            // use. Every service in its constructor must already be registered at this point, and
            // moving this line above one of them would make Initialize throw.
            Mvx.ConstructAndRegisterSingleton<IPinOverlayService, PinOverlayService>();
            Mvx.RegisterType<MenuViewModel, MenuViewModel>();
            // These three are resolved eagerly, which forces construction of any lazy singleton
            // behind them and of its dependencies. None of them is registered explicitly above, so
            // each must come from the convention scans or another registration made before
            // Initialize reaches here, or Resolve throws.
            ISecureStorageService secureStorageService = Mvx.Resolve<ISecureStorageService>();
            IStartScreenShower startScreenShower = Mvx.Resolve<IStartScreenShower>();
            IErrorTracker trackerService = Mvx.Resolve<IErrorTracker>();
            // This comes after every registration because AppStart is constructed here with
            // services that are already resolved. MvvmCross uses the registered start object to
            // show the first screen once setup finishes.
            RegisterAppStart(new AppStart(secureStorageService, startScreenShower, trackerService));
        }
    }
}
