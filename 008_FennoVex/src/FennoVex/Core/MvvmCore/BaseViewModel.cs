/*
 * Abstract base for the app's MvvmCross view models. It takes its services from one
 * ConstructorParameters bundle, subscribes to logout messages and REST events, and gives
 * subclasses shared dialogs, navigation helpers, logout, timers and error handling. Exceptions go
 * through ExceptionHandle, which dispatches by type to handlers that build localized messages with
 * an optional correlation id and show alerts or confirms through UserDialogs. A static group id
 * shared by all instances lets a burst of server-access errors from one group raise a single
 * dialog when handleAlways is false. Properties marked with ValidatorAttribute are validated by
 * reflection, sync or async, in Priority order, and the results are written into dictionaries
 * keyed by property name. Registrations made in the constructor are undone in ReleaseResources and
 * restored by ReloadFromBundle.
 */
using System;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;
using MvvmCore.ViewModels;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Localization;
using System.Reflection;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.Common;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services;
using MvvmCross.Platform;
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Exceptions.Authorization;
using FennoVex.Core.BLL.Abstraction.Services.UserDialogs;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Services.QiwiWallet;
using FennoVex.Core.SAL.Abstraction.Exceptions.Bitcoin;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.MvvmCore.ViewModels.Funds;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using System.Linq.Expressions;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Subclasses pass a ConstructorParameters whose services are all non-null. The constructor
    /// subscribes to the messenger, the REST event and the notification service, and
    /// ReleaseResources (IKillable) is the call that detaches the instance from them again.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel, IKillable
    {
        #region classes

        /// <summary>
        /// Treats two exceptions as equal when their exact runtime types match, so ShowUniqueErrors
        /// keeps one exception per type; a subclass counts as a different type from its base.
        /// </summary>
        private class ExceptionsComparer : IEqualityComparer<Exception>
        {
            public bool Equals(Exception x, Exception y)
            {
                if (x.GetType() == y.GetType())
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Returns the comparer's own hash code, which is the same for every exception passed
            /// to one comparer instance, so Distinct puts them all in one bucket and Equals alone
            /// decides duplicates.
            /// </summary>
            public int GetHashCode(Exception obj)
            {
                return GetHashCode();
            }
        }

        /// <summary>
        /// Bundles every service a view model needs so subclasses pass one object to the base
        /// constructor; each argument is null-checked here, and construction throws
        /// ArgumentNullException naming the first missing one.
        /// </summary>
        public sealed class ConstructorParameters
        {
            /// <summary>
            /// QiwiService is a public field while the other services are getter-only properties;
            /// the base constructor checks it for null once more.
            /// </summary>
            public IQiwiWalletService QiwiService;
            public ConstructorParameters(
                IMvxMessenger mvxMessenger,
                IRatesAnonimousRemoteService ratesAnonimousRemoteService,
                ICurrencyInfoService currencyInfoService,
                IPinBlockingUserDialogs userDialogs,
                IUserService userService,
                IAuthorizationService authorizationService,
                INotificationService notificationService,
                ISystemService systemService,
                IErrorTracker appCenterEventService,
                IRestService restService,
                ISettingsService settingsService,
                IMapper<CurrencyCode, Currency?> salCurrencyMapper,
                IViewModelStateProvider viewModelStateProvider,
                IFCMTokenService fcmTokenService,
                IQiwiWalletService qiwiWalletService)
            {
                QiwiService = qiwiWalletService ?? throw new ArgumentNullException("qiwiWalletService");
                Messenger = mvxMessenger ?? throw new ArgumentNullException("mvxMessenger");
                CurrencyInfoService = currencyInfoService ?? throw new ArgumentNullException("currencyInfoService");
                UserDialogs = userDialogs ?? throw new ArgumentNullException("userDialogs");
                UserService = userService ?? throw new ArgumentNullException("userService");
                AuthorizationService = authorizationService ?? throw new ArgumentNullException("authorizationService");
                NotificationService = notificationService ?? throw new ArgumentNullException("notificationService");
                SystemService = systemService ?? throw new ArgumentNullException("systemService");
                RestService = restService ?? throw new ArgumentNullException("restService");
                SettingsService = settingsService ?? throw new ArgumentNullException("settingsService");
                AppCenterEventService = appCenterEventService ?? throw new ArgumentNullException("appCenterEventService");
                // RatesAnonimousRemoteService and SalCurrencyMapper are checked here but not read
                // by the base constructor; they stay available on the parameters object.
                RatesAnonimousRemoteService = ratesAnonimousRemoteService ?? throw new ArgumentNullException("ratesAnonimousRemoteService");
                SalCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException("salCurrencyMapper");
                ViewModelStateProvider = viewModelStateProvider ?? throw new ArgumentNullException("viewModelStateProvider");
                FCMTokenService = fcmTokenService ?? throw new ArgumentNullException("fcmTokenService");
            }

            public IMvxMessenger Messenger { get; }
            public IUserDialogs UserDialogs { get; }
            public ICurrencyInfoService CurrencyInfoService { get; }
            public IAuthorizationService AuthorizationService { get; }
            public IFCMTokenService FCMTokenService { get; }
            public IUserService UserService { get; }
            public INotificationService NotificationService { get; }
            public ISystemService SystemService { get; }
            public IErrorTracker AppCenterEventService { get; }
            public IRestService RestService { get; }
            public ISettingsService SettingsService { get; }
            public IViewModelStateProvider ViewModelStateProvider { get; }
            public IRatesAnonimousRemoteService RatesAnonimousRemoteService { get; }
            public IMapper<CurrencyCode, Currency?> SalCurrencyMapper { get; }
        }
        #endregion classes

        /// <summary>
        /// Day/month/two-digit year with 24-hour time and hundredths of a second; combined with
        /// DateTime.UtcNow it stamps the SomethingWentWrong,
        /// SomethingWentWrongWithInternetConnection and FeeError texts.
        /// </summary>
        private const string dateFormat = "dd/MM/yy HH:mm:ss.ff";

        protected ISettingsService _settingsService;
        private bool _isLoading;
        /// <summary>
        /// Static and shared by all view models; used as the confirm action of the update-app
        /// dialogs. When it is null, confirming those dialogs only closes them.
        /// </summary>
        public static Action ToStore { get; set; }

        /// <summary>
        /// Subscription token for LogoutMessage; it is null after ReleaseResources, which is how
        /// ReloadFromBundle knows it must subscribe again.
        /// </summary>
        private MvxSubscriptionToken _logoutSubscriptionToken;
        private MvxSubscriptionToken _restoreViewModelStateToken;
        private IRestService _restService;
        /// <summary>
        /// Replaced on every RestartGeneralAsyncValidation after the previous source is cancelled,
        /// so only the newest full validation run holds a live token.
        /// </summary>
        private CancellationTokenSource _validateAllCancellationTokenSource;
        /// <summary>
        /// Read and written only under handlingLockObject, through TrySetCommandHandlingFlagToTrue
        /// and SetCommandHandlingFlagToFalse.
        /// </summary>
        private bool _isCommandHandling;

        /// <summary>
        /// Runs for every LogoutMessage published on the shared messenger while the subscription is
        /// active, and closes this view model; subclasses may override it.
        /// </summary>
        public virtual void OnLogout(LogoutMessage obj)
        {
            Close(this);
        }

        public bool IsLoading
        {
            get => _isLoading;
            // Raises both IsLoading and IsNotLoading so views bound to either flag update
            // together; the change is raised even when the value is the same.
            set
            {
                _isLoading = value;

                RaisePropertyChanged(() => IsLoading);
                RaisePropertyChanged(() => IsNotLoading);
            }
        }

        public bool IsNotLoading => !_isLoading;

        /// <summary>
        /// Static, so all view models share one last-seen group id. Each new view model's
        /// constructor resets it to Guid.Empty, and HandleServerAccessException stores the group of
        /// the latest exception it received.
        /// </summary>
        protected static Guid LastServerAccessExceptionsGroupId;

        public IQiwiWalletService QiwiServise { get; }
        public IMvxMessenger Messenger { get; }
        public IUserDialogs UserDialogs { get; set; }

        public ICurrencyInfoService CurrencyInfoService { get; }

        public IAuthorizationService AuthorizationService { get; }

        protected IFCMTokenService _fcmTokenService;

        public IUserService UserService { get; }
        public INotificationService NotificationService { get; }
        public ISystemService SystemService { get; }
        public IErrorTracker ReportService { get; }
        protected IViewModelStateProvider _viewModelStateProvider = null;
        /// <summary>
        /// Created with one free slot out of one, so it admits a single holder at a time; the code
        /// here only creates it.
        /// </summary>
        public SemaphoreSlim initalizationSemaphore;

        /// <summary>
        /// Copies the services, then subscribes to LogoutMessage, attaches to RestMessageEvent and,
        /// for ICanShowNotification subclasses, registers as a notification presenter;
        /// ReleaseResources undoes each of these.
        /// </summary>
        public BaseViewModel(ConstructorParameters parameters)
        {
            if (parameters.QiwiService == null)
            {
                throw new ArgumentNullException("QiwiService");
            }

            QiwiServise = parameters.QiwiService;
            Messenger = parameters.Messenger ?? throw new ArgumentNullException("Messenger");
            CurrencyInfoService = parameters.CurrencyInfoService ?? throw new ArgumentNullException("CurrencyInfoService");
            UserDialogs = parameters.UserDialogs ?? throw new ArgumentNullException("UserDialogs");
            UserService = parameters.UserService ?? throw new ArgumentNullException("UserService");
            AuthorizationService = parameters.AuthorizationService ?? throw new ArgumentNullException("AuthorizationService");
            NotificationService = parameters.NotificationService ?? throw new ArgumentNullException("NotificationService");
            SystemService = parameters.SystemService ?? throw new ArgumentNullException("SystemService");
            ReportService = parameters.AppCenterEventService ?? throw new ArgumentNullException("AppCenterEventService");
            _settingsService = parameters.SettingsService ?? throw new ArgumentNullException("SettingsService");
            _viewModelStateProvider = parameters.ViewModelStateProvider ?? throw new ArgumentNullException("ViewModelStateProvider");
            _fcmTokenService = parameters.FCMTokenService ?? throw new ArgumentNullException("FCMTokenService");

            _logoutSubscriptionToken = Messenger.Subscribe<LogoutMessage>(OnLogout);
            // Stored without its own null check; ConstructorParameters' check on restService is
            // what keeps it non-null.
            _restService = parameters.RestService;
            _restService.RestMessageEvent += RestService_RestMessageEvent;

            if (this is ICanShowNotification)
            {
                NotificationService.AddNotificationPresenter(this as ICanShowNotification);
            }

            _validateAllCancellationTokenSource = new CancellationTokenSource();

            initalizationSemaphore = new SemaphoreSlim(1, 1);
            // Resetting the shared id lets a freshly created view model show the next
            // server-access error even when handleAlways is false.
            ResetServerAccessExceptionsGroupId();
        }

        /// <summary>
        /// Orders a property's ValidatorAttribute instances by ascending Priority, so lower numbers
        /// run first and can stop the chain before higher ones run.
        /// </summary>
        private static IOrderedEnumerable<ValidatorAttribute> GetPropertyAttributes(PropertyInfo prop)
        {
            return prop.GetCustomAttributes<ValidatorAttribute>().OrderBy(s => s.Priority);
        }

        /// <summary>
        /// The validator type needs a public constructor taking (Argument, TextSource), or
        /// (Argument, TextSource, this view model) when NeedsViewModel is set; otherwise
        /// Activator.CreateInstance throws. A new validator instance is built on every validation.
        /// </summary>
        private object CreateValidator(ValidatorAttribute attr)
        {
            if (attr.NeedsViewModel)
            {
                return Activator.CreateInstance(attr.ValidatorType, attr.Argument, TextSource, this);
            }
            else
            {
                return Activator.CreateInstance(attr.ValidatorType, attr.Argument, TextSource);
            }
        }

        /// <summary>
        /// Writes the outcome under the property's name into all three dictionaries. For example,
        /// Errors["Amount"] becomes true when the Amount property passed and false when it failed.
        /// </summary>
        private void AddValidationResultToErrors(PropertyInfo prop, ValidationResult validationResult)
        {
            Errors[prop.Name] = validationResult.Success;
            ErrorMessages[prop.Name] = validationResult.Message;
            ErrorDatas[prop.Name] = validationResult.Data;
        }

        /// <summary>
        /// Publishes LogoutMessage before clearing the navigation stack to the splash screen, so
        /// view models subscribed through OnLogout close.
        /// </summary>
        private void ToSplashScreen()
        {
            Messenger.Publish(new LogoutMessage(this));
            this.ClearStackAndShowViewModel<SplashScreenViewModel>();
        }

        /// <summary>
        /// Runs the sync validators in Priority order and stops at the first failure; an attribute
        /// whose validator is not an IValidator is skipped. With validators at priorities 1 and 2,
        /// a failure at 1 stores its message and 2 never runs. If no validator runs, the stored
        /// result is Success true with an empty message.
        /// </summary>
        private bool ValidatePropertyInternal(PropertyInfo prop)
        {
            var attributes = GetPropertyAttributes(prop);

            // The value is read once before the loop, so every validator in the chain sees the
            // same value.
            var propValue = prop.GetValue(this);
            var isSuccess = true;
            var validationResult = new ValidationResult
            {
                Success = true,
                Message = "",
            };

            foreach (var attr in attributes)
            {
                var validator = CreateValidator(attr) as IValidator;

                if (validator != null)
                {
                    validationResult = validator.Validate(propValue);

                    if (!validationResult.Success)
                    {
                        isSuccess = validationResult.Success;
                        break;
                    }
                }
            }

            AddValidationResultToErrors(prop, validationResult);

            return isSuccess;
        }

        /// <summary>
        /// Async counterpart of ValidatePropertyInternal. A validator that implements IValidator
        /// runs synchronously; any other is awaited as an IAsyncValidator with the given token. The
        /// first failure ends the chain and is written to the error dictionaries.
        /// </summary>
        private async Task<bool> ValidatePropertyInternalAsync(PropertyInfo prop, CancellationToken cancellationToken)
        {
            var attributes = GetPropertyAttributes(prop);

            var propValue = prop.GetValue(this);
            var isSuccess = true;
            var validationResult = new ValidationResult
            {
                Success = true,
                Message = "",
            };

            foreach (var attr in attributes)
            {
                var validator = CreateValidator(attr);
                var syncValidator = validator as IValidator;

                if (syncValidator != null)
                {
                    validationResult = syncValidator.Validate(propValue);
                }
                else
                {
                    // If ValidateAsync throws, for example on cancellation, the exception leaves
                    // this method before AddValidationResultToErrors, so the dictionaries keep
                    // this property's previous result.
                    validationResult = await (validator as IAsyncValidator).ValidateAsync(propValue, cancellationToken);
                }

                if (!validationResult.Success)
                {
                    isSuccess = validationResult.Success;
                    break;
                }
            }

            AddValidationResultToErrors(prop, validationResult);

            return isSuccess;
        }

        /// <summary>
        /// Validates the properties one after another and carries on after a failure, so every
        /// property's error entry is refreshed. The result is true only when all pass, and also
        /// true when no property is validated.
        /// </summary>
        private async Task<bool> ValidateAllAsync(CancellationToken cancellationToken)
        {
            var isSuccess = true;
            var properties = GetProperties();

            foreach (var prop in properties)
            {
                if (!await ValidatePropertyInternalAsync(prop, cancellationToken))
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Picks every public property that carries at least one ValidatorAttribute; subclasses can
        /// override it to change the set that ValidateAllAsync checks.
        /// </summary>
        protected virtual List<PropertyInfo> GetProperties()
        {
            return GetType().GetProperties().Where(s => s.GetCustomAttributes<ValidatorAttribute>().Any()).ToList();
        }

        /// <summary>
        /// Single-button alert; the optional action becomes the alert's OnAction.
        /// </summary>
        protected void ShowMessage(string message, string btnText, Action action = null)
        {
            var config = new AlertConfig
            {
                Message = message,
                OkText = btnText,
                OnAction = action
            };

            UserDialogs.Alert(config);
        }

        /// <summary>
        /// The action runs only when the user taps the OK button; cancelling calls nothing.
        /// </summary>
        protected void ShowConfirmMessage(string message, string btnText, string cancelBtn, Action action = null)
        {

            var config = new ConfirmConfig
            {
                Message = message,
                OkText = btnText,
                CancelText = cancelBtn,
                OnAction = (confirmationResult) =>
                {
                    if (confirmationResult)
                        action?.Invoke();
                }
            };

            UserDialogs.Confirm(config);
        }

        /// <summary>
        /// Gate shared by the server-exception handlers. With handleAlways false, a dialog appears
        /// only while the shared group id is still Guid.Empty, meaning no server-access exception
        /// has been recorded since the last reset. Confirm dialogs get a localized Cancel button.
        /// </summary>
        private void ShowExceptionMessage(
            string message,
            string btnText,
            bool handleAlways = true,
            Action action = null,
            DialogTypeEnum dialogType = DialogTypeEnum.Alert)
        {
            if (handleAlways || LastServerAccessExceptionsGroupId == Guid.Empty)
            {
                if (dialogType == DialogTypeEnum.Confirm)
                {
                    ShowConfirmMessage(message, btnText, TextSource.Global.GetText("Cancel"), action);
                }
                else
                {
                    ShowMessage(message, btnText, action);
                }
            }
        }

        protected void ResetServerAccessExceptionsGroupId()
        {
            LastServerAccessExceptionsGroupId = Guid.Empty;
        }

        /// <summary>
        /// Entry point for errors. Known exception families go to their handlers; everything else
        /// is reported and shown with ShowError. ServerAccessException is matched first, so its
        /// subclasses always take that path, and handleAlways only matters there. A non-empty
        /// message becomes the alert title, while the body stays the exception's Message.
        /// </summary>
        protected void ExceptionHandle(
            Exception ex,
            bool handleAlways = true,
            string message = "")
        {
            switch (ex)
            {
                case ServerAccessException serverAccessException:
                    HandleServerAccessException(serverAccessException, handleAlways);
                    break;

                case EmptyAuthTokenException emptyAuthTokenException:
                    HandleEmptyAuthTokenException(emptyAuthTokenException);
                    break;

                case RemoteSyncException remoteSyncException:
                    HandleRemoteSyncException(remoteSyncException);
                    break;

                case FeeErrorException feeErrorException:
                    HandleFeeErrorException(feeErrorException);
                    break;

                // Only this branch registers the exception with ReportService; the specific
                // handlers above show dialogs without reporting.
                default:
                    ReportService.RegisterException(ex);

                    if (string.IsNullOrWhiteSpace(message))
                    {
                        ShowError(ex);
                    }
                    else
                    {
                        ShowError(ex, message);
                    }

                    break;
            }
        }

        /// <summary>
        /// Dedupes bursts of server errors by GroupId. With handleAlways false, the first exception
        /// of group G after a reset passes this check and the named handlers' Empty check, shows a
        /// dialog and stores G, and a second exception of G is then skipped here. An exception of
        /// another group H passes this check, but for the named subtypes the Empty check still
        /// suppresses its dialog until the id is reset.
        /// </summary>
        protected void HandleServerAccessException(ServerAccessException ex, bool handleAlways = true)
        {
            if (handleAlways || !LastServerAccessExceptionsGroupId.Equals(ex.GroupId))
            {
                switch (ex)
                {
                    case ServerTrustFailureException serverTrustFailureException:
                        HandleServerTrustFailureException(serverTrustFailureException, handleAlways);
                        break;

                    case ServerApiDeprecatedException endpointGoneException:
                        HandleServerApiDeprecatedException(endpointGoneException, handleAlways);
                        break;

                    case ServerDisabledException serverDisabledException:
                        HandleServerDisabledException(serverDisabledException, handleAlways);
                        break;

                    case NetworkIsUnreachableException networkIsUnreachableException:
                        HandleNetworkIsUnreachableException(networkIsUnreachableException, handleAlways);
                        break;

                    case UnauthorizedException unauthorizedException:
                        HandleUnauthorizedException(unauthorizedException, handleAlways);
                        break;

                    case WrongCredentialsException wrongCredentialsException:
                        HandleWrongCredentialsException(wrongCredentialsException, handleAlways);
                        break;

                    case ServerUnavailableException serverUnavailableException:
                        HandleServerUnavailableException(serverUnavailableException, handleAlways);
                        break;

                    case InternalServerException internalServerException:
                        HandleInternalServerException(internalServerException, handleAlways);
                        break;

                    case IncorrectAmountException incorrectAmountException:
                        HandleIncorrectAmountException(incorrectAmountException, handleAlways);
                        break;

                    default:
                        ShowError(ex);
                        break;
                }
            }

            // Stored whether or not a dialog was shown, so the next exception of the same group is
            // skipped when handleAlways is false.
            LastServerAccessExceptionsGroupId = ex.GroupId;
        }

        /// <summary>
        /// Offers ExternalTransfer and, when showQIWIButton is true, QIWITransfer, and matches the
        /// choice against the same localized strings. The first opens
        /// CryptoCurrencyReceptionViewModel with nav and the second opens ExchangeViewModel; Cancel
        /// or any other result opens nothing.
        /// </summary>
        protected async void ShowAddOptionDialog(BankCardNavigation nav, bool showQIWIButton = true)
        {
            var externalTransferOption = TextSource.GetText("ExternalTransfer");
            var enumerableOptions = new List<string> { externalTransferOption };

            var qiwiTransfer = TextSource.GetText("QIWITransfer");
            if (showQIWIButton)
            {
                enumerableOptions.Add(qiwiTransfer);
            }

            var cancelOption = TextSource.Global.GetText("Cancel");

            var res = await UserDialogs.ActionSheetAsync(
                TextSource.GetText("ChooseAddOption"),
                cancelOption,
                null,
                default(CancellationToken),
                enumerableOptions.ToArray());

            if (res == externalTransferOption)
            {
                ShowViewModel<CryptoCurrencyReceptionViewModel>(nav);
            }

            if (res == qiwiTransfer)
            {
                ShowViewModel<ExchangeViewModel>();
            }
        }

        /// <summary>
        /// Maps the chosen option to a TransferType (CurrencyAddress, Email or PhoneNumber) and
        /// opens SendFundsViewModel with IsNavigated set; only the cancel text leaves the screen
        /// unchanged.
        /// </summary>
        protected async Task ShowSendOptionDialog()
        {
            var cryptoAddressOption = TextSource.GetText("CryptoAddressOption");
            var emailOption = TextSource.GetText("EmailOption");
            var phoneOption = TextSource.GetText("PhoneOption");

            var cancelOption = TextSource.Global.GetText("Cancel");

            var res = await UserDialogs.ActionSheetAsync(
                TextSource.GetText("ChooseSendOption"),
                cancelOption,
                null,
                default(CancellationToken),
                new string[] { cryptoAddressOption, emailOption, phoneOption });

            var navParam = new SendFundsNavigation();

            if (res != cancelOption)
            {
                if (res == cryptoAddressOption || res == emailOption)
                {
                    navParam.TransferType = res == cryptoAddressOption ? TransferTypes.CurrencyAddress : TransferTypes.Email;
                }
                else if (res == phoneOption)
                {
                    navParam.TransferType = TransferTypes.PhoneNumber;
                }

                navParam.IsNavigated = true;
                ShowViewModel<SendFundsViewModel>(navParam);
            }
        }

        /// <summary>
        /// Inserts the current crypto currency into the ZeroBalanceAlert text and asks for
        /// confirmation; only Yes opens CryptoCurrencyReceptionViewModel with nav.
        /// </summary>
        protected async Task ShowZeroBalanceDialogAsync(BankCardNavigation nav)
        {
            var config = new ConfirmConfig
            {
                Message = string.Format(TextSource.GetText("ZeroBalanceAlert"), this.CurrentAppCryptoCurrency),
                OkText = TextSource.GetText("Yes"),
                CancelText = TextSource.GetText("No"),
            };

            var isCofirmed = await UserDialogs.ConfirmAsync(config);
            if (isCofirmed)
            {
                ShowViewModel<CryptoCurrencyReceptionViewModel>(nav);
            }
        }

        /// <summary>
        /// Clears local user data and goes to the splash screen only for a manual logout;
        /// HandleUnauthorizedException passes false and navigates from its own alert. It then
        /// deactivates the FCM token and logs out of the authorization service. A failure at any
        /// step skips the remaining steps and goes to ExceptionHandle, and IsLoading is reset in
        /// every case.
        /// </summary>
        protected async Task Logout(bool isManualLogout = true)
        {
            IsLoading = true;

            try
            {
                await UserService.ClearUserData();
                if (isManualLogout)
                {
                    ToSplashScreen();
                }

                await _fcmTokenService.DeactivateTokenAsync();

                //Logout must be always the last function call
                AuthorizationService.LogOut();
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex, handleAlways: true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        #region [MvvmCross lifecycle]

        /// <summary>
        /// After a state reload, the logout subscription is recreated if it was released. The REST
        /// handler is detached before it is attached, so repeated reloads leave a single
        /// attachment.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            if (_logoutSubscriptionToken == null)
            {
                _logoutSubscriptionToken = Messenger.Subscribe<LogoutMessage>(OnLogout);
            }

            _restService.RestMessageEvent -= RestService_RestMessageEvent;
            _restService.RestMessageEvent += RestService_RestMessageEvent;
        }

        #endregion [MvvmCross lifecycle]

        /// <summary>
        /// Server text plus the correlation id, subject to the handleAlways gate.
        /// </summary>
        protected void HandleInternalServerException(InternalServerException internalServerException, bool handleAlways)
        {
            ShowExceptionMessage(
                $"{internalServerException.Message}{GetCorrelationMessage(internalServerException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        protected void HandleServerUnavailableException(ServerUnavailableException unavailableServerException, bool handleAlways)
        {
            ShowExceptionMessage(
                $"{unavailableServerException.Message}{GetCorrelationMessage(unavailableServerException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        /// <summary>
        /// Starts a logout without splash navigation and shows the server's message. Pressing OK
        /// publishes LogoutMessage and clears the stack to the splash screen.
        /// </summary>
        protected void HandleUnauthorizedException(UnauthorizedException unauthorizedException, bool handleAlways)
        {
            if (handleAlways || LastServerAccessExceptionsGroupId == Guid.Empty)
            {
                Logout(false);
                // handleAlways is passed on as the caller gave it, so the alert shows whenever
                // the logout above ran.
                ShowExceptionMessage(
                    $"{unauthorizedException.Message}{GetCorrelationMessage(unauthorizedException)}",
                    TextSource.Global.GetText("Ok"),
                    handleAlways: handleAlways,
                    action: () =>
                    {
                        Messenger.Publish(new LogoutMessage(this));
                        this.ClearStackAndShowViewModel<SplashScreenViewModel>();
                    });
            }
        }

        /// <summary>
        /// Shows the localized TransferInvalidAmount text instead of the server message, with the
        /// correlation id appended.
        /// </summary>
        protected void HandleIncorrectAmountException(IncorrectAmountException incorrectAmountException, bool handleAlways)
        {
            ShowExceptionMessage(
                $"{TextSource.Global.GetText("TransferInvalidAmount")}{GetCorrelationMessage(incorrectAmountException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        /// <summary>
        /// Shows the localized WrongCredentials text instead of the server message.
        /// </summary>
        protected void HandleWrongCredentialsException(WrongCredentialsException wrongCredentialsException, bool handleAlways)
        {
            ShowExceptionMessage(
                $"{TextSource.Global.GetText("WrongCredentials")}{GetCorrelationMessage(wrongCredentialsException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        /// <summary>
        /// Confirm dialog asking the user to update the app; confirming runs the static ToStore
        /// action.
        /// </summary>
        protected void HandleServerTrustFailureException(ServerTrustFailureException serverTrustFailureException, bool handleAlways = true)
        {
            ShowExceptionMessage(
                $"{TextSource.Global.GetText("ObsoleteAppVersionMessage")}{GetCorrelationMessage(serverTrustFailureException)}",
                TextSource.Global.GetText("UpdateAppBtn"),
                handleAlways,
                ToStore,
                DialogTypeEnum.Confirm);
        }

        /// <summary>
        /// Uses the server's Content as the message and falls back to ObsoleteAppVersionMessage
        /// when Content is null or empty; the outer Empty check repeats the one inside
        /// ShowExceptionMessage.
        /// </summary>
        protected void HandleServerApiDeprecatedException(ServerApiDeprecatedException endpointGoneException, bool handleAlways = true)
        {
            if (handleAlways || LastServerAccessExceptionsGroupId == Guid.Empty)
            {
                var message = endpointGoneException.Content;
                if (string.IsNullOrEmpty(message))
                {
                    message = TextSource.Global.GetText("ObsoleteAppVersionMessage");
                }

                ShowExceptionMessage(
                    $"{message}{GetCorrelationMessage(endpointGoneException)}",
                    TextSource.Global.GetText("UpdateAppBtn"),
                    handleAlways,
                    ToStore,
                    DialogTypeEnum.Confirm);
            }
        }

        /// <summary>
        /// Localized DisabledServer text with the correlation id.
        /// </summary>
        protected void HandleServerDisabledException(ServerDisabledException serverDisabledException, bool handleAlways = true)
        {
            ShowExceptionMessage(
                $"{TextSource.Global.GetText("DisabledServer")}{GetCorrelationMessage(serverDisabledException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        /// <summary>
        /// The localized text is formatted with the support email and the current UTC time in
        /// dateFormat.
        /// </summary>
        protected void HandleNetworkIsUnreachableException(NetworkIsUnreachableException networkIsUnreachableException, bool handleAlways = true)
        {
            var message = TextSource.Global.GetText("SomethingWentWrongWithInternetConnection", _settingsService.SupportEmail, DateTime.UtcNow.ToString(dateFormat));

            ShowExceptionMessage(
                $"{message}{GetCorrelationMessage(networkIsUnreachableException)}",
                TextSource.Global.GetText("Ok"),
                handleAlways);
        }

        /// <summary>
        /// Shows the message only while the user is authorized; otherwise the stack trace is only
        /// written to the Mvx trace.
        /// </summary>
        protected void HandleEmptyAuthTokenException(EmptyAuthTokenException emptyAuthTokenException)
        {
            if (AuthorizationService.IsAuthorized)
            {
                ShowMessage(emptyAuthTokenException.Message, TextSource.Global.GetText("Ok"));
            }
            else
            {
                Mvx.Trace(emptyAuthTokenException.StackTrace);
            }
        }

        /// <summary>
        /// Falls back to SomethingWentWrong, formatted with the support email and UTC time, when
        /// the exception has no message; it is shown without the handleAlways gate.
        /// </summary>
        protected void HandleRemoteSyncException(RemoteSyncException remoteSyncException)
        {
            var message = remoteSyncException.Message;
            if (string.IsNullOrEmpty(message))
            {
                message = TextSource.Global.GetText("SomethingWentWrong", _settingsService.SupportEmail, DateTime.UtcNow.ToString(dateFormat));
            }

            ShowMessage($"{message}{GetCorrelationMessage(remoteSyncException)}", TextSource.Global.GetText("Ok"));
        }

        /// <summary>
        /// Ignores the exception's own message and shows the FeeError text with the support email
        /// and UTC time.
        /// </summary>
        protected void HandleFeeErrorException(FeeErrorException feeErrorException)
        {
            ShowMessage(
                TextSource.Global.GetText("FeeError", _settingsService.SupportEmail, DateTime.UtcNow.ToString(dateFormat)),
                TextSource.Global.GetText("Ok"));
        }

        /// <summary>
        /// Atomic test-and-set that lets one command handler run at a time: it sets the flag and
        /// returns true only when the flag was clear. Each true result must be matched by
        /// SetCommandHandlingFlagToFalse, or every later call returns false.
        /// </summary>
        protected bool TrySetCommandHandlingFlagToTrue()
        {
            lock (handlingLockObject)
            {
                if (_isCommandHandling)
                {
                    return false;
                }
                else
                {
                    _isCommandHandling = true;
                    return true;
                }
            }
        }

        protected void SetCommandHandlingFlagToFalse()
        {
            lock (handlingLockObject)
            {
                _isCommandHandling = false;
            }
        }

        /// <summary>
        /// Called with the result of a full validation run that finished without fault or
        /// cancellation; the base does nothing.
        /// </summary>
        virtual protected void OnAsyncValidationFinished(bool isSuccessValidation)
        {
        }

        #region [INotificationPresenter implementation and NotificationEvent]

        /// <summary>
        /// Shows a notification's title and body as an alert.
        /// </summary>
        public virtual Task ShowNotification(Notification notification)
        {
            return UserDialogs.AlertAsync(
                message: notification.Body,
                title: notification.Title,
                okText: null);
        }
        #endregion [INotificationPresenter implementation and NotificationEvent]

        #region ShowInfo/ShowError

        /// <summary>
        /// Alert does not wait for the user, so IsLoading is cleared right away rather than after
        /// the alert is dismissed.
        /// </summary>
        public virtual void ShowInfo(string message)
        {
            UserDialogs.Alert(message, null, TextSource.Global.GetText("Ok"));
            IsLoading = false;
        }

        public virtual async Task ShowError(Exception ex)
        {
            await ShowError(ex, null);
        }

        /// <summary>
        /// The body is msg, or ex.Message when msg is null or empty, and the title is set only when
        /// given. IsLoading is cleared and callback runs after the alert is dismissed.
        /// </summary>
        public virtual async Task ShowError(string title, string msg, Exception ex, Action callback)
        {
            var alertConfig = new AlertConfig
            {
                Message = string.IsNullOrEmpty(msg) ? ex.Message : msg,
                OkText = TextSource.Global.GetText("Ok")
            };

            if (!string.IsNullOrEmpty(title))
            {
                alertConfig.Title = title;
            }

            await UserDialogs.AlertAsync(alertConfig);
            IsLoading = false;
            callback?.Invoke();
        }

        /// <summary>
        /// For an AggregateException, Handle visits each inner exception and marks it handled,
        /// leaving ex as the last one visited; with inner exceptions A and B, the alert shows B's
        /// message.
        /// </summary>
        public virtual async Task ShowError(Exception ex, string title)
        {
            if (ex is AggregateException aggregateException)
            {
                aggregateException.Handle((innerException) =>
                {
                    ex = innerException;
                    return true;
                });
            }

            var alertConfig = new AlertConfig
            {
                Message = ex.Message,
                OkText = TextSource.Global.GetText("Ok")
            };

            if (!string.IsNullOrEmpty(title))
            {
                alertConfig.Title = title;
            }

            await UserDialogs.AlertAsync(alertConfig);
            IsLoading = false;
        }

        /// <summary>
        /// Shows one dialog per distinct exception type. With two NetworkIsUnreachableException and
        /// one ServerDisabledException, Distinct keeps the first of each type, giving two dialogs.
        /// The handlers run with their default handleAlways of true, so the shared group id does
        /// not suppress them.
        /// </summary>
        public virtual void ShowUniqueErrors(IEnumerable<Exception> exceptions, bool alwaysHandle)
        {
            var uniqueExceptions = exceptions.Distinct(new ExceptionsComparer());
            foreach (var uniqueException in uniqueExceptions)
            {
                switch (uniqueException)
                {
                    case ServerTrustFailureException e:
                        HandleServerTrustFailureException(e);
                        break;
                    case ServerDisabledException e:
                        HandleServerDisabledException(e);
                        break;
                    case ServerApiDeprecatedException e:
                        HandleServerApiDeprecatedException(e);
                        break;

                    case NetworkIsUnreachableException e:
                        HandleNetworkIsUnreachableException(e);
                        break;
                    case EmptyAuthTokenException e:
                        HandleEmptyAuthTokenException(e);
                        break;
                    default:
                        ShowError(uniqueException);
                        break;
                }
            }
        }

        #endregion ShowInfo/ShowError

        /// <summary>
        /// Unsubscribes the LoginMessage subscription held in _restoreViewModelStateToken, if any,
        /// and clears the token so a second call does nothing.
        /// </summary>
        private void ClearRestoreViewModelStateToken()
        {
            if (_restoreViewModelStateToken != null)
            {
                this.Messenger.Unsubscribe<LoginMessage>(_restoreViewModelStateToken);
                _restoreViewModelStateToken = null;
            }
        }

        #region [IKillable implementation]

        /// <summary>
        /// Undoes the constructor's registrations: the logout subscription, the RestMessageEvent
        /// handler and the notification presenter. The token is set to null so ReloadFromBundle
        /// subscribes again.
        /// </summary>
        virtual public void ReleaseResources()
        {
            if (_logoutSubscriptionToken != null)
            {
                Messenger.Unsubscribe<LogoutMessage>(_logoutSubscriptionToken);
            }

            _logoutSubscriptionToken = null;

            _restService.RestMessageEvent -= RestService_RestMessageEvent;

            if (this is ICanShowNotification)
            {
                NotificationService.RemoveNotificationPresenter(this as ICanShowNotification);
            }
        }

        virtual public void SaveViewModelState()
        {
        }

        virtual protected void RestoreViewModelState(LoginMessage obj)
        {
        }

        #endregion [IKillable implementation]

        /// <summary>
        /// A new binder is built on each access and keyed by the concrete subclass's type name, so
        /// GetText looks up texts per view model; the code here reads common strings such as Ok and
        /// Cancel through Global.
        /// </summary>
        public virtual ISupportGlobalSource TextSource => new LanguageBinder("FennoVex", GetType().Name);

        /// <summary>
        /// Empty handler attached to the REST service's message event in the constructor and
        /// ReloadFromBundle; subclasses override it to react.
        /// </summary>
        public virtual void RestService_RestMessageEvent(object sender, RestMessageEventArgs e)
        {
        }

        /// <summary>
        /// Like TextSource, but keyed by a type name the caller supplies, and it returns a plain
        /// MvxLanguageBinder.
        /// </summary>
        public IMvxLanguageBinder GenericTextSource(string typeName)
        {
            return new MvxLanguageBinder("FennoVex", typeName);
        }

        public string Title => TextSource.GetText("Title");

        /// <summary>
        /// The expression must be a direct property access such as () =&gt; Amount. The body is
        /// cast to MemberExpression and the member to PropertyInfo, so any other shape throws
        /// InvalidCastException.
        /// </summary>
        public bool ValidateProperty<T>(Expression<Func<T>> e)
        {
            var prop = (PropertyInfo)((MemberExpression)e.Body).Member;
            return ValidatePropertyInternal(prop);
        }

        private async Task<bool> ValidatePropertyAsync<T>(Expression<Func<T>> e, CancellationToken cancellationToken)
        {
            var prop = (PropertyInfo)((MemberExpression)e.Body).Member;
            return await ValidatePropertyInternalAsync(prop, cancellationToken);
        }

        /// <summary>
        /// Starts validation without waiting. On success onComplete gets the result; a fault goes
        /// to ExceptionHandle with the AggregateException's first inner exception; a cancelled run
        /// calls neither.
        /// </summary>
        public void StartAsyncPropertyValidation<T>(Expression<Func<T>> e, System.Threading.CancellationToken cancellationToken, Action<bool> onComplete)
        {
            ValidatePropertyAsync<T>(e, cancellationToken).ContinueWith((task) =>
            {
                if (task.Exception == null)
                {
                    onComplete(task.Result);
                }
                else
                {
                    ExceptionHandle(task.Exception?.InnerException, handleAlways: true);
                }
            }, TaskContinuationOptions.NotOnCanceled);
        }

        /// <summary>
        /// Cancels the previous run's token and starts a new run with a fresh one.
        /// OnAsyncValidationFinished is called only when the run's task does not end cancelled.
        /// </summary>
        virtual public void RestartGeneralAsyncValidation()
        {
            _validateAllCancellationTokenSource.Cancel();
            _validateAllCancellationTokenSource = new CancellationTokenSource();

            ValidateAllAsync(_validateAllCancellationTokenSource.Token).ContinueWith((validationTask) =>
            {
                if (validationTask.Exception == null)
                {
                    OnAsyncValidationFinished(validationTask.Result);
                }
                else
                {
                    ExceptionHandle(validationTask.Exception?.InnerException, handleAlways: true);
                }

            }, TaskContinuationOptions.NotOnCanceled);
        }

        /// <summary>
        /// Validation outcome per property name, where true means the last validation passed;
        /// replacing the whole dictionary raises a change notification for bindings.
        /// </summary>
        public ObservableDictionary<string, bool> Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        private ObservableDictionary<string, bool> _errors = new ObservableDictionary<string, bool>();

        /// <summary>
        /// Holds the message of the validator that failed, or of the last one that ran when all
        /// passed, and an empty string when none ran.
        /// </summary>
        public ObservableDictionary<string, string> ErrorMessages
        {
            get => _errorMessages;
            set
            {
                _errorMessages = value;
                RaisePropertyChanged(() => ErrorMessages);
            }
        }

        private ObservableDictionary<string, string> _errorMessages = new ObservableDictionary<string, string>();

        /// <summary>
        /// Holds the Data of the same ValidationResult that fills Errors and ErrorMessages.
        /// </summary>
        public ObservableDictionary<string, object> ErrorDatas
        {
            get => _errorDatas;
            set
            {
                _errorDatas = value;
                RaisePropertyChanged(() => ErrorDatas);
            }
        }

        private ObservableDictionary<string, object> _errorDatas = new ObservableDictionary<string, object>();

        /// <summary>
        /// Shows T with a bundle whose NavigationMode is ClearStack, then closes this view model.
        /// </summary>
        public void ClearStackAndShowViewModel<T>() where T : IMvxViewModel
        {
            MvxBundle bundle = new MvxBundle(new Dictionary<string, string>() { { "NavigationMode", "ClearStack" } });

            ShowViewModel<T>(null, bundle);
            Close(this);
        }

        /// <summary>
        /// Uses the same ClearStack bundle and also passes navigation parameters. On iOS the new
        /// view model is shown before this one closes; on other platforms this one closes first.
        /// </summary>
        public void ClearStackAndShowViewModel<T>(object parameterValuesObject) where T : IMvxViewModel
        {
            var nav = new MvxBundle(
                new Dictionary<string, string>()
                {
                    { "NavigationMode", "ClearStack" }
                });

            if (SystemService.Platform == ClientPlatform.iOS)
            {
                ShowViewModel<T>(parameterValuesObject, nav);
                Close(this);
            }
            else
            {
                Close(this);
                ShowViewModel<T>(parameterValuesObject, nav);
            }
        }

        /// <summary>
        /// One lock per view model, shared by StartNativeTimer and StopNativeTimer, so a start and
        /// a stop on this view model cannot interleave.
        /// </summary>
        private object _nativeTimerLock = new object();

        /// <summary>
        /// Starts the timer only when it is not already running, so repeated calls keep the
        /// existing schedule; an exception from the check or the start is reported and not
        /// rethrown.
        /// </summary>
        public void StartNativeTimer(INativeTimer nativeTimer, TimeSpan interval, int delay = 0)
        {
            try
            {
                lock (_nativeTimerLock)
                {
                    if (!nativeTimer.IsWorking)
                    {
                        nativeTimer.Start(interval, delay);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportService.RegisterException(ex);
            }
        }

        /// <summary>
        /// A null timer, or one that is not running, is left alone.
        /// </summary>
        public void StopNativeTimer(INativeTimer nativeTimer)
        {
            lock (_nativeTimerLock)
            {
                if (nativeTimer != null && nativeTimer.IsWorking)
                {
                    nativeTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Returns "\n\n" followed by the localized CorrelationId text formatted with the id, for
        /// appending after a message; with a null id it returns an empty string and the message is
        /// unchanged.
        /// </summary>
        protected string GetCorrelationMessage(BaseException exception)
        {
            if (exception.CorrelationId != null)
            {
                var message = TextSource.Global.GetText("CorrelationId");
                return $"\n\n{string.Format(message, exception.CorrelationId)}";
            }

            return "";
        }

        public string ErrorLabelText => TextSource.Global.GetText("GenericErrorLabelText");

        #region [Settings info properties]

        /// <summary>
        /// Read from settings on every access; ShowZeroBalanceDialogAsync puts it into its prompt.
        /// </summary>
        public Currency CurrentAppCryptoCurrency => _settingsService.CurrentCryptoCurrency;

        #endregion [Settings info properties]

        /// <summary>
        /// Set by its field initializer before the constructor body runs, so the command-handling
        /// methods can lock on it at any time after construction.
        /// </summary>
        private object handlingLockObject = new object();
    }
}
