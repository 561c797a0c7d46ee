/*
 * Acts as a facade over an ISettingsProvider. Most properties read straight through to it, while
 * the currency properties convert between the BLL Currency and the AL Dto Currency on every get
 * and set. Updates are delegated to updater objects that write into the same provider, and
 * UpdateFinished is raised once they all complete. The VerificationSmsCode and ExchangeAvailable
 * setters raise SettingsChanged. A static GetInstance lazily builds a shared instance, taking the
 * remaining dependencies from the Mvx container.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using MvvmCross.Platform;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// This is the shared store. The updaters write into it and every property reads from it,
        /// so values change only after an update run or a setter call.
        /// </summary>
        private readonly ISettingsProvider _settingsProvider;
        private readonly ISettingsRemoteService _settingRemoteService;

        private readonly IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> _alCurrencyMapper;
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
        private readonly IMapper<FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto, ServerAdresses> _alServerAdressesMapper;
        /// <summary>
        /// Runs when an update is called without an explicit list of updaters.
        /// </summary>
        private readonly ISettingUpdater _defaultSettingUpdater;

        /// <summary>
        /// Set only by GetInstance. Instances built through the public constructor are separate
        /// objects, each with its own events.
        /// </summary>
        private static SettingsService _instance;

        /// <summary>
        /// Raised only after every updater has finished. If an updater throws, the event is not
        /// raised.
        /// </summary>
        public event EventHandler UpdateFinished;

        /// <summary>
        /// This setter writes through without raising SettingsChanged.
        /// </summary>
        public string InfoMessageIdToOpen
        {
            get { return _settingsProvider.InfoMessageIdToOpen; }
            set { _settingsProvider.InfoMessageIdToOpen = value; }
        }

        public List<AcquirerErrorCustomText> AcquirerErrors
        {
            get
            {
                return _settingsProvider.AcquirerErrors;
            }
        }

        public List<string> AvailablePaymentCurrencyCodes => _settingsProvider.AvailablePaymentCurrencyCodes;

        public string PromoSiteUrl => _settingsProvider.PromoSiteUrl;

        public string HelpPageUrl => _settingsProvider.HelpPageUrl;

        public string PaymentTerminalLocationUrl => _settingsProvider.PaymentTerminalLocationUrl;

        public bool PaymentTerminalIsEnabled => _settingsProvider.PaymentTerminalIsEnabled;

        public decimal PaymentTerminalMaxSum => _settingsProvider.PaymentTerminalMaxSum;

        public string TelegramChat => _settingsProvider.TelegramChat;

        public string SupportEmail => _settingsProvider.SupportEmail;

        /// <summary>
        /// The stored value is an AL Dto currency and is mapped on every access. It is translated
        /// back into the Dto form on set.
        /// </summary>
        public Currency CurrentCryptoCurrency
        {
            get => _alCurrencyMapper.ToModel(_settingsProvider.CurrentCryptoCurrency);
            set => _settingsProvider.CurrentCryptoCurrency = _alCurrencyMapper.ToEntity(value);
        }

        public Currency CurrentPaymentCurrency
        {
            get => _alCurrencyMapper.ToModel(_settingsProvider.CurrentPaymentCurrency);
            set => _settingsProvider.CurrentPaymentCurrency = _alCurrencyMapper.ToEntity(value);
        }
        public Currency TransactionHistoryCryptoCurrency
        {
            get => _alCurrencyMapper.ToModel(_settingsProvider.TransactionHistoryCryptoCurrency);
            set => _settingsProvider.TransactionHistoryCryptoCurrency = _alCurrencyMapper.ToEntity(value);
        }

        public decimal ReferralReward => _settingsProvider.ReferralReward;

        public decimal MaxFXPeopleRate => _settingsProvider.MaxFXPeopleRate;

        public decimal MinOutAmount => _settingsProvider.MinOutAmount;

        public decimal MinInAmount => _settingsProvider.MinInAmount;

        public int ConfirmationsRecommended => _settingsProvider.ConfirmationsRecommended;

        public decimal MaxFiatPurchaseSum => _settingsProvider.MaxFiatPurchaseSum;

        public decimal MinFiatPurchaseSum => _settingsProvider.MinFiatPurchaseSum;

        public decimal MaxWithdrawSum => _settingsProvider.MaxWithdrawSum;

        public decimal MinWithdrawSum => _settingsProvider.MinWithdrawSum;

        public decimal MaxDepositSum => _settingsProvider.MaxDepositSum;

        public decimal MinTransferSum => _settingsProvider.MinTransferSum;
        public TimeSpan InfoMessagesDataUpdateInterval => _settingsProvider.InfoMessagesDataUpdateInterval;
        public TimeSpan InfoMessagesCollectionUpdateInterval => _settingsProvider.InfoMessagesCollectionUpdateInterval;

        public decimal MinOrderBuySum => _settingsProvider.MinOrderBuySum;

        /// <summary>
        /// Raised only by the VerificationSmsCode and ExchangeAvailable setters. Remote updates
        /// signal through UpdateFinished instead.
        /// </summary>
        public event EventHandler SettingsChanged;

        public string VerificationSmsCode
        {
            get
            {
                return _settingsProvider.VerificationSmsCode;
            }
            set
            {
                _settingsProvider.VerificationSmsCode = value;
                // Raised after the store, so handlers see the new value. It fires even when the
                // value is unchanged.
                SettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool LiveChatEnabled => _settingsProvider.LiveChatEnabled;

        public bool ExchangeAvailable
        {
            get
            { return _settingsProvider.ExchangeAvailable; }
            set 
            { 
                _settingsProvider.ExchangeAvailable = value;
                SettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The Dto is mapped on every read, and nothing is cached.
        /// </summary>
        public ServerAdresses ServersAdresses => _alServerAdressesMapper.ToModel(_settingsProvider.ServersAdresses);
        
        /// <summary>
        /// Chains to the private constructor first, so a null settingsProvider throws before any
        /// other argument is checked.
        /// </summary>
        public SettingsService(ISettingsProvider settingsProvider, ISettingsRemoteService settingRemoteService,
            IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> alCurrencyMapper, ISettingUpdater settingUpdater,
            IMapper<CurrencyCode, Currency?> salCurrencyMapper, IMapper<FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto, ServerAdresses> alServerAdressesMapper):this(settingsProvider)
        {
            _settingRemoteService = settingRemoteService
                ?? throw new ArgumentNullException(nameof(settingRemoteService));

            _alCurrencyMapper = alCurrencyMapper
                ?? throw new ArgumentNullException(nameof(alCurrencyMapper));

            _salCurrencyMapper = salCurrencyMapper
                ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
            _alServerAdressesMapper = alServerAdressesMapper 
                ?? throw new ArgumentNullException(nameof(alServerAdressesMapper));

            _defaultSettingUpdater = settingUpdater ?? throw new ArgumentNullException(nameof(settingUpdater));
        }

        /// <summary>
        /// Only checks and stores the provider. Every other field is set by the public constructor
        /// that chains here.
        /// </summary>
        private SettingsService(ISettingsProvider settingsProvider, CommonSettingUpdater settingUpdateStrategyBase = null)
        {
            _settingsProvider = settingsProvider
                ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        /// <summary>
        /// The first call creates the instance. Later calls return that same object and ignore
        /// their settingsProvider argument. The other five dependencies must be resolvable from Mvx
        /// when the first call happens.
        /// </summary>
        public static SettingsService GetInstance(ISettingsProvider settingsProvider)
        {
            if (_instance == null)
            {
                // The other dependencies of an instance made here come from the IoC container.
                _instance = new SettingsService(settingsProvider, Mvx.Resolve<ISettingsRemoteService>(),
                    Mvx.Resolve<IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency>>(), Mvx.Resolve<ISettingUpdater>(),
                    Mvx.Resolve<IMapper<CurrencyCode, Currency?>>(), Mvx.Resolve<IMapper<FennoVex.Core.AL.Abstraction.Dto.ServerAdressesDto, ServerAdresses>>());
            }
            return _instance;
        }

        public async Task UpdateSettingsAsync()
        {
            // RUB as app currency, BTC as payment currency, and a null list, so the default
            // updater runs.
            await UpdateSettingsAsync(Currency.RUB, Currency.BTC, null);
        }

        /// <summary>
        /// Обновление настроек приложения
        /// указывается основная валюта кошелька
        /// </summary>
        public async Task UpdateSettingsAsync(Currency appCurrency, System.Collections.Generic.IEnumerable<ISettingUpdater> settingUpdatersList = null)
        {
            // The payment currency defaults to BTC here.
            await UpdateSettingsAsync(appCurrency, Currency.BTC, settingUpdatersList);
        }

        /// <summary>
        /// Обновление настроек приложения
        /// указывается основная валюта кошелька и валюта оплаты
        /// </summary>
        public async Task UpdateSettingsAsync(Currency appCurrency, Currency paymentCurrency, System.Collections.Generic.IEnumerable<ISettingUpdater> settingUpdatersList = null)
        {
            // A null list means the default updater runs. An empty list runs no updater at all,
            // yet UpdateFinished is still raised.
            if (settingUpdatersList == null)
            {
                await _defaultSettingUpdater.UpdateSettingsAsync(paymentCurrency, _settingsProvider, appCurrency);
            }
            else
            {
                // Updaters run one at a time in list order, each awaited, all writing to the same
                // provider. A later updater can overwrite fields set by an earlier one, and an
                // exception stops the remaining updaters.
                foreach (var settingUpdater in settingUpdatersList)
                {
                    await settingUpdater.UpdateSettingsAsync(paymentCurrency, _settingsProvider, appCurrency);
                }
            }
            UpdateFinished?.Invoke(this, new EventArgs());
        }

        public decimal GetMaxPaymentCurrencySum(Currency currency)
        {
            // The currency is converted to the AL Dto form before the provider lookup, and the
            // same applies to the minimum below.
            return _settingsProvider.GetMaxPaymentCurrencySum(_alCurrencyMapper.ToEntity(currency));
        }

        public decimal GetMinPaymentCurrencySum(Currency currency)
        {
            return _settingsProvider.GetMinPaymentCurrencySum(_alCurrencyMapper.ToEntity(currency));
        }

    }
}
