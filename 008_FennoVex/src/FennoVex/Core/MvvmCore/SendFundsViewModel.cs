/*
 * Drives a screen that sends cryptocurrency to a blockchain address, an email address or a phone
 * number, chosen by TransferType. Init takes the transfer type from navigation or from saved
 * state. Initialize then resolves per-currency services and loads settings, balance, recent
 * addresses, maximum wait time, fee and countries, collects failures into one error report, and
 * starts a 30-second balance refresh timer. CryptoAddress, EmailAddress and PhoneNumber all read
 * and write the single Address field, and each setter restarts a cancellable async validation
 * whose result feeds FormIsValid. UseAllFunds, SendBitcoins and ShowAliasPromt share a
 * lock-guarded flag so only one dialog flow runs at a time. SendBitcoins parses the sum, asks for
 * confirmation and sends it with the fee token fetched from the fee service.
 */
using Acr.UserDialogs;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Countries;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.Common;
using FennoVex.Core.DAL.Abstraction;
using FennoVex.Core.DAL.Implemantation;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.MvvmCore.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
using FeeErrorException = FennoVex.Core.SAL.Abstraction.Exceptions.Bitcoin.FeeErrorException;
using PhoneNumberUtil = PhoneNumbers.PhoneNumberUtil;
using PhoneNumberValidator = FennoVex.Core.MvvmCore.PhoneNumberValidator;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// The min, max and fee provider interfaces are met by GetMinPurchaseAmount, GetMaxValue and
    /// GetFeeValue. They return MinimalValueForTransaction, Balance and FeeValue as they stand at
    /// the moment of the call.
    /// </summary>
    public class SendFundsViewModel:BaseViewModel,IChildView, IMinValueProvider, IMaxValueProvider, IFeeValueProvider
    {        
		private readonly IRemoteServicesFactoryProvider _remoteServicesFactoryProvider;
		private readonly IUserService _userService;
		private ISystemStatusRemoteService _serverStatusService;
		private ServerStatus _serverStatus;
		private readonly IFeeService _feeService;
		private readonly ICountryService _countryService;
		private readonly IUserExistenceChecker _userExistenceChecker;
		/// <summary>
		/// Local fee store taken from the AL factory. UpdateFeeFromServerAsync saves the fetched
		/// fee here and UpdateFeeFromStorage reads it back.
		/// </summary>
		private IFeeProvider _feeProvider;
		/// <summary>
		/// These remote services stay null until InitializeRemoteServices runs inside Initialize,
		/// so they can only be used after Init has got that far.
		/// </summary>
		private IRecentAddressRemoteService _recentAddressRemoteService;
		private IBalanceRemoteService _balanceRemoteService;
		private ICurrencyQrCodeParser _currencyQrCodeParser;
		private IFundsSendingRemoteService _sendFundsRemoteService;
		private readonly IMvxJsonConverter _jsonConverter;        
		private TransferTypes _transferType;
		private IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
		private IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> _alCurrencyMapper;
		private IALFactoryProvider _aLFactoryProvider;
		private readonly ICurrencyNamesService _currencyNamesService;
		private IMvxCommand _selectedCountryCommand;
		private IPhoneNumberFormatter _phoneNumberFormatter;
		private IPhoneNumberCodeValidator _phoneNumberCodeValidator;
		/// <summary>
		/// Guards _dialogIsShown and _isClosed, which are touched from several async flows.
		/// </summary>
		private object _locker = new object();

		/// <summary>
		/// Set by ReleaseResources. Initialize checks it so that no error dialog is shown for a
		/// screen that has already been released.
		/// </summary>
		private volatile bool _isClosed;
        /// <summary>
        /// True while one of the dialog-based flows owns the screen. Only the flow that set it
        /// clears it again.
        /// </summary>
        private bool _dialogIsShown;
        /// <summary>
        /// Failures gathered from the independent loading steps of Initialize. They are shown
        /// together and then the list is replaced with a fresh one.
        /// </summary>
        private List<Exception> _caughtExceptions;
        private readonly Dictionary<ServerStatus, string> ServerStatusErrorMessages = new Dictionary<ServerStatus, string>
            { {ServerStatus.OutboundQueueOverloaded,  "OutboundQueueOverloaded" } };
        private FeeModel _feeModel;
        /// <summary>
        /// Balance refresh period: 30000 ms, that is 30 seconds between timer ticks.
        /// </summary>
        private const int _balanceTimerIntervalMs = 30000;
        private TimeSpan _balanceNativeTimerInterval = TimeSpan.FromMilliseconds(_balanceTimerIntervalMs);
        private INativeTimer _balanceNativeTimer;
        /// <summary>
        /// Set once the server fee has been fetched and saved. Together with
        /// _isInitializingCompleted it decides when loading ends.
        /// </summary>
        private bool _isFeeUpdatedFromServer;
        private bool _isInitializingCompleted;
        /// <summary>
        /// Each async validation has its own token source. Restarting a validation cancels the
        /// previous source and creates a new one, so the token of an older run is cancelled.
        /// </summary>
        private CancellationTokenSource _cryptoAddresValidationCancellationTS;
        private bool _isCryptoAddressValid;
        private CancellationTokenSource _emaiOrPhonelValidationCancellationTS;
        private bool _isEmailOrPhoneValid;
        private CancellationTokenSource _sumValidationCancellationTS;
        private bool _isSumValid;
        /// <summary>
        /// Filled during Initialize from the server status service. TransferSuccessMessage shows
        /// its total minutes for blockchain sends.
        /// </summary>
        private TimeSpan _maximumWaitTime;
        private string _sumInput;

		/// <summary>
		/// Both the fee fetch and Initialize must have finished. Whichever of the two finishes last
		/// raises IsBalanceBelowFee, restarts validation and clears IsLoading.
		/// </summary>
		private bool _isGeneralInitializationCompleted => _isFeeUpdatedFromServer && _isInitializingCompleted;
        private FeeModel FeeModel
        {
            get
            {
                return _feeModel;
            }
            set
            {
                // Setting the model also copies Fee into FeeValue, which refreshes the FeeLabel
                // bindings. Assigning null throws NullReferenceException here.
                _feeModel = value;
                FeeValue = _feeModel.Fee;
            }
        }

		private bool _isEmailOrPhoneValidating;

		/// <summary>
		/// Cleared by ToggleFlagAfterValidation when an email or phone validation run reports its
		/// result.
		/// </summary>
		public bool IsEmailOrPhoneValidating {
			get {
				return _isEmailOrPhoneValidating;
			}
			set {
				_isEmailOrPhoneValidating = value;
				RaisePropertyChanged (() => IsEmailOrPhoneValidating);
			}
		}
        /// <summary>
        /// Most dependencies are checked for null. remoteServicesFactoryProvider,
        /// aLFactoryProvider, userService, jsonConverter, feeService and currencyNamesService are
        /// stored without a check.
        /// </summary>
        public SendFundsViewModel
            (ConstructorParameters baseParameters,
            IRemoteServicesFactoryProvider remoteServicesFactoryProvider,
            IALFactoryProvider aLFactoryProvider,
            IUserService userService,
            IMapper<CurrencyCode, Currency?> salCurrencyMapper,
            IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> alCurrencyMapper,
            IMvxJsonConverter jsonConverter,
            INativeTimer balanceNativeTimer,
            IFeeService feeService,
            ICountryService countryService,
            IPhoneNumberFormatter phoneNumberFormatter,
            IPhoneNumberCodeValidator phoneCodeValidator,
            ICurrencyNamesService currencyNamesService,
            IUserExistenceChecker userExistenceChecker,
            ICurrencyQrCodeParser currencyQrCodeParser
            ) : base(baseParameters)
        {
            _aLFactoryProvider = aLFactoryProvider;
            _remoteServicesFactoryProvider = remoteServicesFactoryProvider;
            _userService = userService;
            _jsonConverter = jsonConverter;

            _useAllFundsAsked = false;

            _feeService = feeService;

            _countryService = countryService ??
                throw new ArgumentNullException("countryService");

            _userExistenceChecker = userExistenceChecker ??
                throw new ArgumentNullException("userExistenceChecker");

            _salCurrencyMapper = salCurrencyMapper ??
                throw new ArgumentNullException("salCurrencyMapper");

            _alCurrencyMapper = alCurrencyMapper ??
                throw new ArgumentNullException("alCurrencyMapper");

            _phoneNumberFormatter = phoneNumberFormatter ??
                throw new ArgumentNullException("phoneNumberFormatter");

            _phoneNumberCodeValidator = phoneCodeValidator ??
                throw new ArgumentNullException("phoneCodeValidator");

			_salCurrencyMapper = baseParameters.SalCurrencyMapper;
			_currencyNamesService = currencyNamesService;

            _currencyQrCodeParser = currencyQrCodeParser ??
                throw new ArgumentNullException("currencyQrCodeParser");

            _balanceNativeTimer = balanceNativeTimer ??
                throw new ArgumentNullException("balanceNativeTimer");

            UseAllFundsAlertCommand = new MvxCommand(UseAllFunds);

            Balance = 0m;
            FeeValue = 0m;
            AddressHistory = new List<AddressCellViewModel>();
            MinimalValueForTransaction = 0m;
            _caughtExceptions = new List<Exception>();

            // The token sources are created up front so the first Restart…Validation call always
            // has a source to cancel.
            _cryptoAddresValidationCancellationTS = new CancellationTokenSource();
            _emaiOrPhonelValidationCancellationTS = new CancellationTokenSource();
            _sumValidationCancellationTS = new CancellationTokenSource();

            // The checker's LastResult is read later by AskUserApproveSending to decide whether
            // the recipient exists.
            _userExistenceChecker.Refresh();
        }        

        /// <summary>
        /// Maps CurrentAppCryptoCurrency into the SAL and AL currency types and picks the matching
        /// factories, so every service held afterwards targets the current currency. This must run
        /// before any remote call in Initialize.
        /// </summary>
        private void InitializeRemoteServices()
        {
            var remoteFactory = _remoteServicesFactoryProvider
                .Provide(_salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency));
            _balanceRemoteService = remoteFactory.BalanceRemoteService;
            _recentAddressRemoteService = remoteFactory.RecentAddressRemoteService;
			_sendFundsRemoteService = remoteFactory.FundsSendingRemoteService;
			_serverStatusService = remoteFactory.SystemStatusRemoteService;
			var alFactory = _aLFactoryProvider.Provide(_alCurrencyMapper.ToEntity(CurrentAppCryptoCurrency));
			_feeProvider = alFactory.FeeProvider;
        }

		/// <summary>
		/// Holds initalizationSemaphore for the whole setup, so ReleaseResources and the other Init
		/// overload cannot run at the same time as it.
		/// </summary>
		public async Task Init(SendFundsNavigation nav)
        {
            try
            {
                await initalizationSemaphore.WaitAsync();
                // A null navigation or one that is not flagged as navigated means the view model
                // was recreated. In that case the transfer type comes from the state written by
                // SaveViewModelState.
                if (nav == null || !nav.IsNavigated)
                {
					SendFundsViewModelState state = _viewModelStateProvider
						.RestoreState<SendFundsViewModelState>();
                    if(state == null)
                    {
                        throw new InvalidOperationException("Can't restore ViewModel state");
                    }
					TransferType = state.TransferType;
				}
                else
                {
					TransferType = nav.TransferType;
                }
                await Initialize();
            }
            catch (Exception e)
            {
                // Any failure, including a missing saved state, is handled by ExceptionHandle and
                // the screen is closed.
                ExceptionHandle(e);
                Close(this);
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }


		private bool _isBalanceLoading;
		public bool IsBalanceLoading {
			get { return _isBalanceLoading; }
			set { _isBalanceLoading = value; RaisePropertyChanged (() => IsBalanceLoading); }
		}

		private async Task<string> FormatToE164Async(string phoneNumber)
		{
			return await _phoneNumberFormatter.FormatToE164Async(phoneNumber);
		}

		private async Task<string> FormatToInternationalAsync(string phoneNumber)
		{
			return await _phoneNumberFormatter.FormatToInternationalAsync(phoneNumber);
		}

		/// <summary>
		/// Converts the number to E.164 without the plus and compares it with the stored phone. For
		/// example, "+15551234567" becomes "15551234567" before the comparison.
		/// </summary>
		private async Task<bool> ComparePhoneNumbers(string phoneNumber)
		{
			var userPhoneNumberE164 = await PhoneNumberE164WithoutPlus(phoneNumber);
			var currentUserPhone = UserService.GetPhoneNumber();
			return userPhoneNumberE164 == currentUserPhone;
		}

		private bool _isBalanceUpdateBlocked;
		/// <summary>
		/// Called on each timer tick. _isBalanceUpdateBlocked skips the tick while another balance
		/// load, from this method or from Initialize, is still running. A cancellation returns
		/// quietly, other errors go to ExceptionHandle, and a null Sum becomes 0.
		/// </summary>
		private async Task UpdateBalanceIternal(CancellationToken cancellationToken)
		{
			if (_isBalanceUpdateBlocked || cancellationToken.IsCancellationRequested)
			{
				return;
			}
			try
			{
				IsBalanceLoading = true;
				_isBalanceUpdateBlocked = true;
				var money = await _balanceRemoteService.GetBalance(cancellationToken);
				Balance = money.Sum.GetValueOrDefault();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			catch (Exception e)
			{
				ExceptionHandle(e, false, "");
			}
			finally
			{
				IsBalanceLoading = false;
				_isBalanceUpdateBlocked = false;
			}
		}

		/// <summary>
		/// Runs the loading steps one after another. Each step has its own try block, so one
		/// failure does not stop the others. IsLoading stays true until both initialization flags
		/// are set, or until the finally block finds collected errors.
		/// </summary>
		private async Task Initialize()
        {
            IsLoading = true;
			IsBalanceLoading = true;
            try
            {
                InitializeRemoteServices();
                _phoneNumberFormatter.Init();

				// Settings must be refreshed for the current currency before MinOutAmount is read
				// as the minimum transaction value.
				await _settingsService.UpdateSettingsAsync(CurrentAppCryptoCurrency);
                MinimalValueForTransaction = _settingsService.MinOutAmount;

                // The balance, the ten most recent addresses and the maximum wait time are started
                // at the same time and awaited further down.
                Task<Money> moneyTask = _balanceRemoteService.GetBalance();
                Task<List<AddressDescription>> addressHistoryTask = _recentAddressRemoteService.GetRecentAddresses(TransferType, 10);
                Task<TimeSpan> getMaximumWaitTimeTask = _serverStatusService.GetMaximumWaitTime(_salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency));

                try
                {
                    // WhenAll rethrows the first failure, and that skips the fee update. Each task
                    // is still awaited on its own below, so every successful result is applied and
                    // each failure is recorded, which means one fault can enter the list twice.
                    await Task.WhenAll(moneyTask, addressHistoryTask, getMaximumWaitTimeTask);
                    // The fee is fetched only when all three tasks succeed. This method handles
                    // its own errors with a dialog and a close.
                    await UpdateFeeFromServerAsync();
                }
                catch (Exception e)
                {
                    ReportService.RegisterException(e);
                    _caughtExceptions.Add(e);
                }
                try
                {
                    _maximumWaitTime = await getMaximumWaitTimeTask;
                }
                catch (Exception e)
                {
                    ReportService.RegisterException(e);
                    _caughtExceptions.Add(e);
                }

				try
				{
					// Blocks the timer refresh while the first balance result is applied.
					IsBalanceLoading = true;
					_isBalanceUpdateBlocked = true;
					Mvx.Trace($"Balance Start {DateTime.Now.ToString("ss.fff")}");
					var money = await moneyTask;
					Mvx.Trace($"Balance End {DateTime.Now.ToString("ss.fff")}");
					Balance = money.Sum.GetValueOrDefault();
				}
				catch (Exception e)
				{
					ReportService.RegisterException(e);
					_caughtExceptions.Add(e);
					Mvx.Trace($"Got some exception: {e}");
				}
				finally {
					IsBalanceLoading = false;
					_isBalanceUpdateBlocked = false;
				}

				try
                {
					Mvx.Trace($"AddressHistory Start {DateTime.Now.ToString("ss.fff")}");
					var addresses = await addressHistoryTask;
					// Phone history entries are reformatted into international display form before
					// the rows are built.
					if (TransferType == TransferTypes.SMS)
					{
						addresses = await FormatNumberListAsync(addresses);
 					}
					AddressHistory = addresses.Select(s => new AddressCellViewModel(this, s)).ToList();
					Mvx.Trace($"AddressHistory End {DateTime.Now.ToString("ss.fff")}");
				}
				catch (Exception e)
                {
                    ReportService.RegisterException(e);
                    _caughtExceptions.Add(e);
                }

            	try
				{
					Mvx.Trace($"CountryList Loading Start {DateTime.Now.ToString("ss.fff")}");
					List<Country> items = await _countryService.GetCountriesAsync();
					Countries = new Collection<Country>(items);

					// Selects the country whose Name equals the device region's English name and
					// falls back to the first entry. Whether a match is found depends on how
					// Country defines equality.
					string regionName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
					int i = Countries.IndexOf(new Country { Name = regionName });
					if (Countries.Count > 0)
					{
						if (i > -1)
						{
							// Address is seeded with the phone code, and PhoneNumber is raised by
							// hand because PhoneNumber reads Address.
							Address = Countries[i].PhoneCode;
							RaisePropertyChanged(() => PhoneNumber);
							SelectedCountry = Countries[i];
						}
						else
						{
							Address = Countries[0].PhoneCode;
							RaisePropertyChanged(() => PhoneNumber);
							SelectedCountry = Countries[0];
						}
					}
					Mvx.Trace($"CountryList Loading End {DateTime.Now.ToString("ss.fff")}");
				}
				catch (Exception e)
				{
					ReportService.RegisterException(e);
					_caughtExceptions.Add(e);
				}
			}
            catch(Exception e)
            {
                ReportService.RegisterException(e);
                _caughtExceptions.Add(e);
            }
            finally
            {
                // IsLoading is cleared here only when something failed. Otherwise it waits for
                // _isGeneralInitializationCompleted further down.
                if(_caughtExceptions.Any())
                {
                    if (!_isClosed)
                    {
                        ShowUniqueErrors(_caughtExceptions, true);
                    }
                    _caughtExceptions = new List<Exception>();
                    IsLoading = false;
                }
            }
            

            // TransactionInfo is set by Init(FundNavigation) and prefills the amount and
            // recipient. The amount text uses the current culture's decimal separator.
            if (TransactionInfo != null)
            {
                SumInput = TransactionInfo.Amount.ToString();
                Address = TransactionInfo.Recipient;
            }

            // The tick handler passes the timer's cancellation token, so a stopped timer can end a
            // balance request that is still running.
            _balanceNativeTimer.Tick += async (sender, args) => await UpdateBalanceIternal(args.CancellationToken);
            StartNativeTimer(_balanceNativeTimer, _balanceNativeTimerInterval, _balanceTimerIntervalMs);

            // When the fee fetch has already succeeded, this is the point where loading ends.
            _isInitializingCompleted = true;
            if (_isGeneralInitializationCompleted)
            {
                RaisePropertyChanged(() => IsBalanceBelowFee);
                RestartGeneralAsyncValidation();
				IsLoading = false;
			}
		}

        /// <summary>
        /// Only the transfer type is persisted, and that is all Init reads back when it restores
        /// state.
        /// </summary>
        public override void SaveViewModelState()
        {
            SendFundsViewModelState state = new SendFundsViewModelState
            {
				TransferType = TransferType
			};
			_viewModelStateProvider.SaveState(state);
		}

        /// <summary>
        /// Changes the address objects in place and returns the same list. A '+' is prepended
        /// first, so the stored history numbers are formatted as numbers without the plus.
        /// </summary>
        private async Task<List<AddressDescription>> FormatNumberListAsync(List<AddressDescription> addresses)
        {
            foreach( var address in addresses)
			{
				address.Address = await FormatToInternationalAsync("+" + address.Address);
			}
			return addresses;
        }

        private decimal _balance;
        public decimal Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                RaisePropertyChanged(() => Balance);
            }
        }

        public decimal GetMaxValue()
        {
            return Balance;
        }

        public decimal MinimalValueForTransaction { get; set; }

        public decimal GetMinPurchaseAmount()
        {
            return MinimalValueForTransaction;
        }        

        private bool _formIsValid;
        /// <summary>
        /// Computed by CheckFormIsValid. ToggleFlagBeforeValidation also forces it to false
        /// whenever an email or phone validation restarts.
        /// </summary>
        public bool FormIsValid
        {
            get { return _formIsValid; }
            set
            {
                _formIsValid = value;
                RaisePropertyChanged(() => FormIsValid);
            }
        }

        #region UseAllFunds        

        private Collection<Country> _countries;
        public Collection<Country> Countries
        {
            get { return _countries; }
            set
            {
                _countries = value;
                RaisePropertyChanged(() => Countries);
            }
        }
        
        private string _address;
        /// <summary>
        /// The single backing store behind CryptoAddress, EmailAddress and PhoneNumber. Setting it
        /// directly raises only Address, which is why callers raise PhoneNumber by hand after
        /// changing it.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        /// <summary>
        /// The length attributes bound the address to 24 through 35 characters. The setter writes
        /// Address and restarts the crypto address validation.
        /// </summary>
        [Validator(typeof(MinimalLengthValidator), 24)]
        [Validator(typeof(MaximumLengthValidator), 35)]
        public string CryptoAddress
        {
            get { return Address; }
            set
            {
                Address = value;
                RaisePropertyChanged(() => CryptoAddress);
                RestartCryptoAddressAsyncValidation();
            }
        }

        /// <summary>
        /// Checked by the base class's validation in priority order. The last check asks whether
        /// the user exists and receives this view model and the argument 600.
        /// </summary>
        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(EmailValidator), Priority = 1)]
        [Validator(typeof(UserEmailOrPhoneExistAsyncValidator), NeedsViewModel = true, Argument = 600, Priority = 2)]
        public string EmailAddress
        {
            get { return Address; }
            set
            {
                Address = value;
                RaisePropertyChanged(() => EmailAddress);
                RestartEmailAsyncValidation();
            }
        }

        /// <summary>
        /// Same scheme as EmailAddress, with an extra phone code check placed before the existence
        /// check.
        /// </summary>
        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(PhoneNumberValidator), Priority = 1)]
        [Validator(typeof(PhoneNumberCodeAsyncValidator), Priority = 2)]
        [Validator(typeof(UserEmailOrPhoneExistAsyncValidator), NeedsViewModel = true, Argument = 600, Priority = 3)]
        public string PhoneNumber
        {
            get { return Address; }
            set
            {
                // Plus-sign variants are normalised before storing, so both the validation and the
                // country detection see one form.
                value = _phoneNumberCodeValidator.NormalizePlusChars(value);
                Address = value;

				// Country detection runs fire-and-forget on a pool thread. SelectedCountry may
				// therefore change after the setter returns, and only when the number parses and a
				// country is found.
				Task.Run(async () => {
					try
					{
						var isValidPhoneNumber = await _phoneNumberCodeValidator.TryParsePhoneNumberAsync(Address);
						if (isValidPhoneNumber)
						{
							var phoneNumberCountry = await _phoneNumberCodeValidator.GetCountryFromPhoneAsync(Address);
							if (phoneNumberCountry != null)
							{
								SelectedCountry = phoneNumberCountry;
							}
						}
					}
					catch (Exception e)
					{
						ExceptionHandle(e);
					}
				});

                RaisePropertyChanged(() => PhoneNumber);
                RestartPhoneAsyncValidation();
            }
        }

        /// <summary>
        /// Six attributes with priorities 0 through 5 set how the amount is checked. The string
        /// arguments are the text keys for the failure messages.
        /// </summary>
        [Validator(typeof(BalanceUnderFeeValidator), "BalanceExceeded", true, 0)]
        [Validator(typeof(EmptyStringValidator), null, false, 1)]
        [Validator(typeof(BelowSumValidator), null, false, 2)]
        [Validator(typeof(AboveMaximumValidator), "BalanceExceeded", true, 3)]
        [Validator(typeof(BalanceBelowSumFeeValidator), "BalanceExceeded", true, 4)]
        [Validator(typeof(BelowMinimumValidator), "BelowMinimalAmount", true, 5)]
        public string SumInput
        {
            get { return _sumInput; }
            set
            {
                _sumInput = value;
                RaisePropertyChanged(() => SumInput);
                RestartSumAsyncValidation();
            }
        }

        public TransactionInfo TransactionInfo { get; set; }

        /// <summary>
        /// This overload only deserializes the payload. A failure is reported but not shown,
        /// TransactionInfo then stays unset, and Initialize skips the prefill. A null nav throws
        /// after the semaphore has been released.
        /// </summary>
        public async Task Init(FundNavigation nav)
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                if (!string.IsNullOrEmpty(nav.TransactionInfo))
                {
                    try
                    {
                        TransactionInfo = _jsonConverter.DeserializeObject<TransactionInfo>(nav.TransactionInfo);
                        TransferType = TransactionInfo.TransferType;
                    }
                    catch (Exception ex)
                    {
                        ReportService.RegisterException(ex);
                    }
                }
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        #endregion UseAllFunds
        #region Addresses

        private List<AddressCellViewModel> _addressHistory;
        public List<AddressCellViewModel> AddressHistory
        {
            get { return _addressHistory; }
            set
            {
                _addressHistory = value;
                RaisePropertyChanged(() => AddressHistory);
            }
        }

        private bool _itemChoosedFromRecents;
        public bool ItemChoosedFromRecents
        {
            get { return _itemChoosedFromRecents; }
            set
            {
                _itemChoosedFromRecents = value;
                RaisePropertyChanged(() => ItemChoosedFromRecents);
            }
        }
        /// <summary>
        /// Builds a new command object on each read. Email and phone run ValidateProperty at once
        /// in addition to the async restart their setters start. Blockchain relies only on the
        /// async restart.
        /// </summary>
        public ICommand UseItemFromHistoryCommand =>
            new MvxCommand<AddressCellViewModel>(
                item =>
                {
                    switch (TransferType)
                    {
                        case TransferTypes.Blockchain:
                            CryptoAddress = item.Address;                            
                            break;
                        case TransferTypes.Email:
                            EmailAddress = item.Address;
                            ValidateProperty(() => EmailAddress);
                            break;
                        case TransferTypes.SMS:
                            PhoneNumber = item.Address;
                            ValidateProperty(() => PhoneNumber);  
                            break;
                    }
                    ItemChoosedFromRecents = true;
                });
        
        #endregion Addresses
        #region Commands
        public ICommand UseAllFundsAlertCommand { get; private set; }

        /// <summary>
        /// Set the first time the prompt is offered and never reset, so the use-all-funds question
        /// appears at most once per view model instance.
        /// </summary>
        private bool _useAllFundsAsked;
        /// <summary>
        /// The prompt is offered only when the sum field is blank. Otherwise the method only hides
        /// and reshows the keyboard and revalidates the sum.
        /// </summary>
        private async void UseAllFunds() {
            bool willShowSomething = false;
            // Claims the dialog flag under the lock. When another flow owns it, the method returns
            // before the try block, so the finally block does not run.
            lock (_locker)
            {
                if (_dialogIsShown)
                {
                    return;
                }
                _dialogIsShown = true;
                willShowSomething = true;
            }
            try {
                InvokeOnMainThread(() => KeyboardHide?.Invoke() ); 
                if (string.IsNullOrWhiteSpace(SumInput) && !_useAllFundsAsked ) {
                    _useAllFundsAsked = true;
                    if (await UserDialogs.ConfirmAsync(new ConfirmConfig()
                    {
                        Message = TextSource.GetText(@"UseAllFunds"),
                        OkText = TextSource.GetText("Yes"),
                        CancelText = TextSource.GetText("No")
                    }).ConfigureAwait(true)) {
                        // Fills the whole balance minus the fee, with eight decimals. For example,
                        // a balance of 0.015 and a fee of 0.0005 give "0.01450000", written with
                        // the current culture's separator.
                        SumInput = String.Format("{0:F8}", Balance - FeeValue);
                        InvokeOnMainThread(() => UseAllFundsChange?.Invoke());
                    }
                    else {
                        InvokeOnMainThread(() => UseAllFundsDone?.Invoke());
                    }
                }
            }
            catch (Exception ex)
            {
                ReportService.RegisterException(ex);
                ShowError(ex);
            }
            finally
            {
                if (KeyboardShow != null)
                {
                    InvokeOnMainThread(KeyboardShow.Invoke);
                }
                // Only the flow that claimed the flag clears it. The sum is revalidated in every
                // case.
                if (willShowSomething)
                {
                    _dialogIsShown = false;
                }
                RestartSumAsyncValidation();
            }
        }

        public event Action KeyboardHide;
        public event Action KeyboardShow;

        public event Action UseAllFundsDone;

        public event Action UseAllFundsChange;

        private IMvxCommand _sendAllCommand;
        public ICommand SendAllCommand
        {
            get
            {
                _sendAllCommand = _sendAllCommand ??
                                  new MvxCommand(SendAll);
                return _sendAllCommand;
            }
        }

        /// <summary>
        /// Fills the same amount as UseAllFunds, but without a prompt and without the dialog guard.
        /// </summary>
        private async void SendAll()
        {
            SumInput = String.Format("{0:F8}", Balance - FeeValue);

            if (UseAllFundsChange != null)
            {
                InvokeOnMainThread(() => UseAllFundsChange?.Invoke());
            }
        }

        #endregion Commands

        #region SendCommand

        private IMvxCommand _sendCommand;
        public ICommand SendCommand
        {
            get
            {
                _sendCommand = _sendCommand ??
                              new MvxCommand(SendBitcoins);
                return _sendCommand;
            }
        }

        public bool _isSending;
        public bool IsSending
        {
            get
            {
                return _isSending;
            }
            set
            {
                _isSending = value;
                RaisePropertyChanged(() => IsSending);
            }
        }

        /// <summary>
        /// For blockchain sends the text includes the currency name and the maximum wait in
        /// minutes, so 90 seconds shows as "1.5". Email and SMS use a fixed message.
        /// </summary>
        private string TransferSuccessMessage
        {
            get
            {                
                string currency = _currencyNamesService.GetCurrencyName(CurrentAppCryptoCurrency);

                if (TransferType != TransferTypes.Blockchain)
                {
                    return TextSource.GetText(@"InternalTransferSuccess");
                }
                else
                {
                    return string.Format(
                         TextSource.GetText("BlockchainTransferSuccess"),
                        currency,
                        _maximumWaitTime.TotalMinutes.ToString()
                        );
                }
            }
        }

        

        public event EventHandler CountryWasSelected;

        /// <summary>
        /// Address is reset to the country's phone code unless it already starts with that code.
        /// For example, with PhoneCode "+1", an Address of "+44207…" becomes "+1". A null Address
        /// throws.
        /// </summary>
        protected void OnSelectedCountry(Country country)
        {
            SelectedCountry = country;

            if (Address.IndexOf(country.PhoneCode) != 0)
            {
                Address = country.PhoneCode;
                RaisePropertyChanged(() => PhoneNumber);
            }
            CountryWasSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// IsLoading is set before the guard is checked.
        /// </summary>
        private async void SendBitcoins()
        {
            IsLoading = true;
            bool willShowSomething = false;
            lock (_locker)
            {
                if (_dialogIsShown)
                {
                    return;
                }
                _dialogIsShown = true;
                willShowSomething = true;
                IsSending = true;
            }
            try {
                // Stops silently when the last known server status is an overloaded outbound
                // queue. The finally block still resets the flags.
                if (_serverStatus == ServerStatus.OutboundQueueOverloaded ) {
                    return;
                }
                // Commas are turned into dots and the result is parsed with the invariant culture,
                // so "0,5" and "0.5" both give 0.5. Bad or null input throws and reaches the outer
                // catch.
                decimal sumInputValue = Decimal.Parse(SumInput.Replace(',','.'), CultureInfo.InvariantCulture);
                if (sumInputValue < MinimalValueForTransaction) {
                    throw new GetMinimalTransactionValueException(TextSource.GetText("BelowMinimalAmount"));
                }
                if (await AskUserApproveSending()) {
                    try
                    {
                        // The fee token carries the fee, expiry and signature fetched from the
                        // server, with the transfer type sent as its integer value.
                        FundsTransfer fundsTransfer = new FundsTransfer
                        {
                            Sum = sumInputValue,
                            Description = string.Empty,
                            TransferType = TransferType,
                            FeeToken = new ClientFeeToken
                            {
                                Fee = FeeModel.Fee,

                                ExpiresOn = FeeModel.ExpiresOn,
                                Signature = FeeModel.Signature,
                                TransactionType = TransactionType.Outbound,
                                OperationType = Convert.ToInt32(TransferType)
                            }
                        };

                        // For SMS, Address is overwritten with the E.164 form without the plus.
                        // The field keeps that form even if the send then fails.
                        Address = 
                            TransferType == TransferTypes.SMS ? 
                            await PhoneNumberE164WithoutPlus(PhoneNumber) : 
                            Address;
                        await _sendFundsRemoteService.SendAsync(Address, fundsTransfer, true);

                        await UserDialogs.AlertAsync(TransferSuccessMessage, null, TextSource.Global.GetText("Ok"));
                        Messenger.Publish(new BalanceChangedMessage(this));
                        Close(this);
                    }
                    catch (ServiceUnavaliableException ex)
                    {
                        await ShowError(ex);
                        return;
                    }
                    catch (FeeErrorException ex)
                    {
                        // A fee error shows a message stamped with the current UTC time, and the
                        // screen closes when the message is dismissed.
                        await ShowError(null, string.Format(TextSource.GetText("CouldNotFetchFeeError"), DateTime.UtcNow), null, () => Close(this));
                        return;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandle(ex, true, TextSource.GetText("TransferError"));
                    }
                    finally
                    {
                        IsLoading = false;
                    }                    
                }
            }
            catch (Exception ex)
            {
                ReportService.RegisterException(ex);
                ShowError(ex);
            }
            finally
            {
                if (willShowSomething)
                {
                    _dialogIsShown = false;
                }
                IsSending = false;
                IsLoading = false;
            }
        }        
        #endregion SendCommand

        public string AddressPlaceholder { get { return TextSource.GetText("AddressPlaceholder"); } }
        public string SumPlaceholder { get { return TextSource.GetText("SumPlaceholder"); } }

        public decimal GetFeeValue()
        {
            return FeeValue;
        }

        private decimal _feeValue;
        public decimal FeeValue
        {
            get
            {
                return _feeValue;
            }
            set
            {
                _feeValue = value;
                RaisePropertyChanged(() => FeeValue);
                RaisePropertyChanged(() => FeeLabel);
            }
        }
        public string AddressHistoryTitle
        {
            get
            {
                if (TransferType == TransferTypes.SMS)
                {
                    return TextSource.GetText("PhonesHistory");
                }
                else
                {
                    return TextSource.GetText("AddressHistory");
                }
            }
        }

        /// <summary>
        /// Empty when the fee is zero. Otherwise the fee uses N8 format, so 0.0005 shows as
        /// "0.00050000" followed by the currency.
        /// </summary>
        public string FeeLabel
        {
            get
            {
                if (FeeValue > 0)
                {
                    return String.Format("{0}: {1:N8} {2}", TextSource.GetText("FeeLabel"), FeeValue, CurrentAppCryptoCurrency);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Neither the Balance setter nor the FeeValue setter raises this property, so it is raised
        /// by hand once initialization completes.
        /// </summary>
        public bool IsBalanceBelowFee
        {
            get
            {
                return (FeeValue > Balance);
            }
        }
        public void ShowError(string text)
        {
            UserDialogs.Alert(text,null, TextSource.Global.GetText("Ok"));
        }


        public IMvxCommand SelectedCountryCommand
        {
            get
            {
                _selectedCountryCommand = _selectedCountryCommand ??
                                          new MvxCommand<Country>(OnSelectedCountry);
                return _selectedCountryCommand;
            }
        }

        /// <summary>
        /// A null QR string is ignored. The parsed wallet address is written through CryptoAddress
        /// whatever the transfer type is.
        /// </summary>
        public ICommand SetAddressFromQrCode => new MvxCommand<string>(
            async (qr) =>
            {
                if (qr == null) { return; }
                try
                {
                    var data = _currencyQrCodeParser.Parse(qr);

                    CryptoAddress = data.WalletAddress;

                    if (!String.IsNullOrEmpty(data.Amount))
                    {
                        SumInput = data.Amount;
                    }
                    else
                    {
                        // Without an amount, UseAllFunds runs after 120 ms and is not awaited. It
                        // prompts only when the sum is still blank and the question has not been
                        // asked before.
                        await Task.Delay(120).ContinueWith(t => UseAllFunds());
                    }
                    if (AfterQrAdressSet != null)
                    {
                        // Subscribers are notified on the main thread after a further 120 ms.
                        await Task.Delay(120).ContinueWith(t => InvokeOnMainThread(() => AfterQrAdressSet.Invoke() ));
                    }
                }
                catch (Exception ex)
                {
                    ReportService.RegisterException(ex);
                    ShowError(ex);                   
                }
            });

        /// <summary>
        /// Uses the same dialog guard as the other dialog flows. BeforeDialogClosed fires before
        /// the prompt opens, and AfterDialogClosed fires only when this call owned the flag.
        /// </summary>
        public async void ShowAliasPromt(AddressCellViewModel cell)
        {
            bool willShowSomething = false;
            lock (_locker)
            {
                if (_dialogIsShown)
                {
                    return;
                }
                _dialogIsShown = true;
                willShowSomething = true;
            }

            try
            {
                BeforeDialogClosed?.Invoke();
                PromptResult alias = await UserDialogs.PromptAsync(new PromptConfig
                {
                    Message = TextSource.GetText("EnterAlias"),
                    Text = cell.Alias,
                    Placeholder = TextSource.GetText("Name"),
                    CancelText = TextSource.Global.GetText("Cancel"),
                    OkText = TextSource.Global.GetText("Ok")
                }).ConfigureAwait(true);
                if (alias.Ok)
                {
                    // Nothing is sent when the prompt is cancelled or the alias is unchanged.
                    if (cell.Alias != alias.Value)
                    {
                        try
                        {
                            // The cell is updated before the server call, so after a failure the
                            // local alias keeps the new value.
                            cell.Alias = alias.Value;
                            CurrencyCode currencyDto = _salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency);
                            // Phone entries are shown in international form, so they are converted
                            // back to E.164 without the plus before they are sent.
                            await _recentAddressRemoteService.UpdateAddress(new AddressDescription
                            {
                                Address = TransferType == TransferTypes.SMS ? 
                                    await PhoneNumberE164WithoutPlus(cell.Address) :
                                    cell.Address,
                                Description = cell.Alias,
                                Currency = currencyDto,
                                TransferType = this.TransferType
                            });
                            // The message carries the displayed address, not the converted one.
                            Messenger.Publish(new AliasChangedMessage(this, cell.Address, cell.Alias));
                        }
                        catch (Exception e)
                        {
                            ExceptionHandle(e);
                        }
                    }
                }
            }
            finally
            {
                if (willShowSomething)
                {
                    _dialogIsShown = false;
                    AfterDialogClosed?.Invoke();
                }
            }
        }

        public event Action BeforeDialogClosed;
        public event Action AfterDialogClosed;

        public event Action AfterQrAdressSet;

        public string FundsConfrimMessage
        {
            get { return TextSource.GetText("UseAllFunds"); }
        }
        public string OkText { get { return TextSource.GetText("Yes"); } }
        public string CancelText { get { return TextSource.GetText("No"); } }



        /// <summary>
        /// The existence check takes priority: a recipient known not to exist gets that warning
        /// even if it is the current user. A null LastResult counts as not known to be missing.
        /// </summary>
        private async Task<bool> AskUserApproveSending() {
            var confirmConfig = new ConfirmConfig();
            bool isCurrentUserRecepient = await CheckRecipientIsCurrentUser() ;            
            if (_userExistenceChecker.LastResult != null && !_userExistenceChecker.LastResult.IsUserExists)
            {
                string message = MakeNonexistingUserConfirmationMessage();
                confirmConfig.Message = message;
                confirmConfig.OkText = TextSource.GetText("btnSend");
                confirmConfig.CancelText = TextSource.GetText("Cancel");
            }
            else if(isCurrentUserRecepient)
            {
                string message = MakeSelfSendingConfirmationMessage();
                confirmConfig.Message = message;
                confirmConfig.OkText = TextSource.GetText("Yes");
                confirmConfig.CancelText = TextSource.GetText("No");
            }
            else
            {
                string message = MakeStandartConfirmationMessage();                
                confirmConfig.Message = message;
                confirmConfig.OkText = TextSource.GetText("btnSend");
                confirmConfig.CancelText = TextSource.GetText("Cancel");
            }
            return await UserDialogs.ConfirmAsync(confirmConfig);
        }

        public TransferTypes TransferType
        {
            get { return _transferType; }
            set
            {
                _transferType = value;
                RaisePropertyChanged(() => TransferType);
            }
        }

        /// <summary>
        /// Waits for any running Init to finish, marks the screen closed under the lock, then stops
        /// the balance timer.
        /// </summary>
        public override async void ReleaseResources()
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                lock (_locker)
                {
                    _isClosed = true;
                }
                StopNativeTimer(_balanceNativeTimer);
                base.ReleaseResources();
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }
        
        /// <summary>
        /// Shows only the first failing entry in Errors. An "Address" key gets the address header,
        /// and any other key gets the sum header.
        /// </summary>
        public async Task ShowSendError()
        {
            foreach (var kvp in Errors)
            {
                if (!kvp.Value)
                {
                    string messageHeader = 
                        kvp.Key.Equals("Address") ? 
                        TextSource.GetText("AddressPlaceholder") :
                        TextSource.GetText("SumPlaceholder");
                    string errorMessage = ErrorMessages[kvp.Key]; 
                    await UserDialogs.AlertAsync(messageHeader + ": " + errorMessage, null, TextSource.Global.GetText("Ok"));
                    return;
                }
            }
        }

        /// <summary>
        /// Restarts the timer only after Initialize has subscribed its tick handler, passing 0
        /// where Initialize passes 30000.
        /// </summary>
        public void OnReturnedFromBackground()
        {
            if(_isInitializingCompleted)
            {
                StartNativeTimer(_balanceNativeTimer, _balanceNativeTimerInterval, 0);
            }
        }

        public void OnMovedToBackground()
        {
            StopNativeTimer(_balanceNativeTimer);
        }

        public override void RestService_RestMessageEvent(object sender, FennoVex.Core.SAL.Abstraction.Rest.RestMessageEventArgs e)
        {
            ShowError(e.Message);
        }

        /// <summary>
        /// Fetches the outbound fee for the current type and currency, assigns FeeModel, which also
        /// updates FeeValue, and saves a copy locally. A failure shows a dated error and closes the
        /// screen.
        /// </summary>
        public async Task UpdateFeeFromServerAsync()
        {
            try
            {
                FeeModel = await _feeService.GetOutboundFeeAsync(TransferType,CurrentAppCryptoCurrency);
                FeeDto feeDto = new FeeDto()
                {
                    Fee = FeeModel.Fee,
                    ExpiresOn = FeeModel.ExpiresOn,
                    Signature = FeeModel.Signature
                };
                _feeProvider.Save(feeDto);
                _isFeeUpdatedFromServer = true;
                // During Initialize this check is still false, because _isInitializingCompleted is
                // set later. It only passes when the fee arrives after Initialize has finished.
                if (_isGeneralInitializationCompleted)
                {                    
                    RaisePropertyChanged(() => IsBalanceBelowFee);
                    RestartGeneralAsyncValidation();
					IsLoading = false;
				}
            }
            catch (Exception ex)
            {
                ReportService.RegisterException(ex);
                string msg = TextSource.GetText("CouldNotFetchFeeError");
                await ShowError(null, string.Format(msg, DateTime.UtcNow), null, () => Close(this));
            }
        }


        /// <summary>
        /// A focused field is edited in E.164 form and an unfocused one is shown in international
        /// form. Each assignment passes through the PhoneNumber setter, which normalises it and
        /// restarts validation.
        /// </summary>
        public async Task FormatPhoneNumber(bool hasFocus)
        {
            if(hasFocus)
            {
                PhoneNumber = await FormatToE164Async(PhoneNumber);
            }
            else
            {
                PhoneNumber = await FormatToInternationalAsync(PhoneNumber);
            }
        }

        /// <summary>
        /// Drops the first character, which is expected to be the '+' of an E.164 number. An empty
        /// result throws ArgumentOutOfRangeException.
        /// </summary>
        private async Task<string> PhoneNumberE164WithoutPlus(string number) => 
            (await FormatToE164Async(number)).Substring(1);

        /// <summary>
        /// Synchronous counterpart of the server fetch. On failure it blocks on the error dialog
        /// with Wait, then closes.
        /// </summary>
        public void UpdateFeeFromStorage()
        {
            try
            {
                var feeDto = _feeProvider.Get();
                FeeModel fee = new FeeModel
                {
                    Fee = feeDto.Fee,
                    ExpiresOn = feeDto.ExpiresOn,
                    Signature = feeDto.Signature
                };
                FeeModel = fee;
            }
			catch(Exception ex)
            {
                ReportService.RegisterException(ex);
                string msg = TextSource.GetText("CouldNotFetchFeeError");
                ShowError(null, string.Format(msg, DateTime.UtcNow), null, () => Close(this)).Wait();
                Close(this);                
            }
        }

        /// <summary>
        /// Revalidates the address field that matches TransferType, then the sum.
        /// </summary>
        public override void RestartGeneralAsyncValidation()
        {
            switch (TransferType)
            {
                case TransferTypes.Blockchain:
                    RestartCryptoAddressAsyncValidation();
                    break;
				case TransferTypes.Email:
					RestartEmailAsyncValidation();
					break;
				case TransferTypes.SMS:
					RestartPhoneAsyncValidation();
					break;
			}
            RestartSumAsyncValidation();
        }

        /// <summary>
        /// Cancels the previous run so that only the newest result should update
        /// _isCryptoAddressValid.
        /// </summary>
        private void RestartCryptoAddressAsyncValidation()
        {
			_cryptoAddresValidationCancellationTS.Cancel();
			_cryptoAddresValidationCancellationTS = new CancellationTokenSource();
			CancellationToken cryptoTaskCancellationToken = _cryptoAddresValidationCancellationTS.Token;
			StartAsyncPropertyValidation(() => CryptoAddress, cryptoTaskCancellationToken, (isSuccessValidation) =>
			{
				_isCryptoAddressValid = isSuccessValidation;
                CheckFormIsValid();
            });
        }

		/// <summary>
		/// Email and phone share one token source and one flag, since only one of them is in use
		/// for a given transfer type.
		/// </summary>
		private void RestartEmailAsyncValidation()
		{
            ToggleFlagBeforeValidation();
			CancellationToken emailOrPhoneTaskCancellationToken = _emaiOrPhonelValidationCancellationTS.Token;
			StartAsyncPropertyValidation(() => EmailAddress, emailOrPhoneTaskCancellationToken, (isSuccessValidation) =>
			{
				_isEmailOrPhoneValid = isSuccessValidation;
                ToggleFlagAfterValidation();
			});
		}

        private void RestartPhoneAsyncValidation()
		{
            ToggleFlagBeforeValidation();
			CancellationToken emailOrPhoneTaskCancellationToken = _emaiOrPhonelValidationCancellationTS.Token;
			StartAsyncPropertyValidation(() => PhoneNumber, emailOrPhoneTaskCancellationToken, (isSuccessValidation) =>
			{
				_isEmailOrPhoneValid = isSuccessValidation;
                ToggleFlagAfterValidation();
			});
		}

        /// <summary>
        /// Marks the form invalid straight away, so the send button stays off while the new check
        /// runs. It then cancels the previous email or phone run and creates a new source.
        /// </summary>
        private void ToggleFlagBeforeValidation()
        {
            FormIsValid = false;
            _isEmailOrPhoneValid = false;
            _emaiOrPhonelValidationCancellationTS.Cancel();
			_emaiOrPhonelValidationCancellationTS = new CancellationTokenSource();
        }

        private void ToggleFlagAfterValidation()
        {
            CheckFormIsValid();
            IsEmailOrPhoneValidating = false;
        }

        private void RestartSumAsyncValidation()
        {
            _sumValidationCancellationTS.Cancel();
			_sumValidationCancellationTS = new CancellationTokenSource();
			CancellationToken sumTaskCancellationToken = _sumValidationCancellationTS.Token;
			StartAsyncPropertyValidation(() => SumInput, sumTaskCancellationToken, (isSuccessValidation) =>
			{
				_isSumValid = isSuccessValidation;
                CheckFormIsValid();
			});
        }

        /// <summary>
        /// A blockchain send needs a valid crypto address and a valid sum. Email and SMS need a
        /// valid email-or-phone result and a valid sum.
        /// </summary>
        private void CheckFormIsValid()
        {
            if (TransferType == TransferTypes.Blockchain)
            {
                if(_isCryptoAddressValid && _isSumValid)
                {
                    FormIsValid = true;
                }
                else
                {
                    FormIsValid = false;
                }
            }
            else if(_isEmailOrPhoneValid && _isSumValid)
            {
                FormIsValid = true;
            }
            else
            {
                FormIsValid = false;
            }
        }

        /// <summary>
        /// SMS compares normalised phone numbers. The other types compare Address with
        /// UserService.CurrentUser as plain strings.
        /// </summary>
        private async Task<bool> CheckRecipientIsCurrentUser()
        {
            if(TransferType == TransferTypes.SMS)
            {
                return await ComparePhoneNumbers(Address);
            }
            else
            {
                return Address == UserService.CurrentUser;
            }
        }

        private string MakeStandartConfirmationMessage() => CreateConfirmationMessage(false);

        /// <summary>
        /// Supports only Email and SMS and throws ArgumentException for any other type. The
        /// template gets the sum, the currency and the address as {0}, {1} and {2}.
        /// </summary>
        private string MakeSelfSendingConfirmationMessage()
        {
            string selfSendingMessage;
            if (TransferType == TransferTypes.Email)
            {
                selfSendingMessage = TextSource.GetText("SelfSendingConfirmationByEmail");
            }
            else if (TransferType == TransferTypes.SMS)
            {
                selfSendingMessage = TextSource.GetText("SelfSendingConfirmationByPhone");
            }
            else
            {
                throw new ArgumentException("Unknown value of TransferType");
            }
			return string.Format(
				selfSendingMessage, 
				SumInput, 
				CurrentAppCryptoCurrency.ToString(), 
				Address);
        }

        private string MakeNonexistingUserConfirmationMessage() => CreateConfirmationMessage();


		/// <summary>
		/// Index 0 of each key array is for SMS, index 1 for Email and index 2 for everything else.
		/// The default of true selects the nonexistent-user templates, and
		/// MakeStandartConfirmationMessage passes false.
		/// </summary>
		private string CreateConfirmationMessage(bool isNonexistent = true)
        {
            string message = String.Empty;
            string[] templateKeysNonexisting = new string[]
			{
				"SendToNonexistentPhoneUserQuestion",
				"SendToNonexistentEmailUserQuestion",
				"SendToNonexistentUserQuestion"
			};
			string[] templateKeysExisting = new string[]
			{
				"SendPhoneQuestion",
				"SendEmailQuestion",
				"SendQuestion"
			};
			string[] arguments = new string[] { SumInput, CurrentAppCryptoCurrency.ToString(), Address };
            string[] templateKeys = isNonexistent == true ? templateKeysNonexisting : templateKeysExisting;
            switch (TransferType)
            {
                case TransferTypes.SMS:
                    message = String.Format(TextSource.GetText(templateKeys[0]), arguments);
                    break;
                case TransferTypes.Email:
                    message = String.Format(TextSource.GetText(templateKeys[1]), arguments);                    
                    break;
                default:
                    message = String.Format(TextSource.GetText(templateKeys[2]), arguments);                    
                    break;
            }
            return message;                
        }

        /// <summary>
        /// The &amp;= operator evaluates both validations, so errors for the sum and the address
        /// are both produced. An unknown type checks the sum only.
        /// </summary>
        public bool Validate(TransferTypes type)
        {
            bool success = ValidateProperty(() => SumInput);
            switch (type)
            {
                case TransferTypes.Blockchain:
                    success &= ValidateProperty(() => CryptoAddress);
                    break;
                case TransferTypes.Email:
                    success &= ValidateProperty(() => EmailAddress);
                    break;
                case TransferTypes.SMS:
                    success &= ValidateProperty(() => PhoneNumber);
                    break;
                default:
                    break;
            }
            return success;
        }

		private Country _selectedCountry;
		public Country SelectedCountry
		{
			get { return _selectedCountry; }
			set
			{
				_selectedCountry = value;
				RaisePropertyChanged(() => SelectedCountry);
			}
		}
		/// <summary>
		/// Appends a space and the per-type suffix when one exists, for example the "Title" text
		/// followed by the email suffix.
		/// </summary>
		public string Title
		{
			get
			{
				string titleSupplement = string.Empty;
                switch (TransferType)
                {
                    case TransferTypes.Blockchain:
						titleSupplement = TextSource.GetText("TitlePostfixBlockchain");
						break;
                    case TransferTypes.Email:
						titleSupplement = TextSource.GetText("TitlePostfixEmail");
						break;
                    case TransferTypes.SMS:
						titleSupplement = TextSource.GetText("TitlePostfixPhone");
						break;
                }
                if (!string.IsNullOrEmpty(titleSupplement))
                {
                    titleSupplement = " " + titleSupplement;
                }
                return TextSource.GetText("Title") + titleSupplement;
            }
		}

        /// <summary>
        /// Saved and restored through _viewModelStateProvider so the transfer type survives
        /// re-creation of the view model.
        /// </summary>
        private class SendFundsViewModelState
		{
			public TransferTypes TransferType { get; set; }
		}
	}
}
