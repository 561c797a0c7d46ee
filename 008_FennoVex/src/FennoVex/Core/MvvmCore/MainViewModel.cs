/*
 * Init loads the home screen in order: it refreshes the feature settings so IsExchangeEnabled is
 * current, then balances and rate, then the news. A timer repeats the balance and rate update
 * every 30 seconds; OnReturnedFromBackground starts it and OnMovedToBackground stops it. A
 * BalanceChangedMessage or a currency switch runs the same update once through Refresh. Balances
 * and Rate are replaced whole on each update, and Balance is derived from Balances for the current
 * crypto currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Settings;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.Common;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.SAL.Abstraction.Sevices;
using global::MvvmCore.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// The home screen: the user's balance in each currency, the rate of the current crypto
    /// currency in the payment currency, the news, and the switch of the current crypto currency.
    /// Balances and rate are refreshed while the screen is in the foreground.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// 30000 ms is 30 seconds between timer updates.
        /// </summary>
        private const int UpdateIntervalMillis = 30000;

        private readonly IBalanceListRemoteService _balanceListRemoteService;
        private readonly IRatesService _ratesService;
        private readonly INewsService _newsService;
        /// <summary>
        /// Balance uses its ToEntity direction to turn the current Currency into the code the
        /// balances carry.
        /// </summary>
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
        private readonly IFeaturesSettingsUpdater _featuresSettingsUpdater;
        /// <summary>
        /// Built over UpdateBalancesAndRateAsync, so each tick hands its cancellation token to the
        /// update calls.
        /// </summary>
        private readonly ITimer _updateTimer;
        /// <summary>
        /// Kept in a field because MvvmCross drops a weak subscription once its token is collected;
        /// the message is delivered on the main thread.
        /// </summary>
        private readonly MvxSubscriptionToken _balanceChanged;

        /// <summary>
        /// Starts empty, not null, so Balance can search it before the first load.
        /// </summary>
        private IEnumerable<Money> _balances = Enumerable.Empty<Money>();
        private decimal? _rate;
        private MvxObservableCollection<NewsCellViewModel> _news = new MvxObservableCollection<NewsCellViewModel>();

        public MainViewModel(ConstructorParameters baseParameters,
            IBalanceListRemoteService balanceListRemoteService,
            IRatesService ratesService,
            INewsService newsService,
            IMapper<CurrencyCode, Currency?> salCurrencyMapper,
            ITimerFactory timerFactory,
            IFeaturesSettingsUpdater featuresSettingsUpdater) : base(baseParameters)
        {
            _balanceListRemoteService = balanceListRemoteService ?? throw new ArgumentNullException(nameof(balanceListRemoteService));
            _ratesService = ratesService ?? throw new ArgumentNullException(nameof(ratesService));
            _newsService = newsService ?? throw new ArgumentNullException(nameof(newsService));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
            _featuresSettingsUpdater = featuresSettingsUpdater ?? throw new ArgumentNullException(nameof(featuresSettingsUpdater));
            _updateTimer = timerFactory.CreateTimer(UpdateBalancesAndRateAsync);
            _balanceChanged = Messenger.SubscribeOnMainThread<BalanceChangedMessage>(msg => Refresh());

            ChangeCurrencyCommand = new MvxCommand<Currency>(ChangeCurrency);
            ShowNewsCommand = new MvxCommand<NewsCellViewModel>(cell => ShowViewModel<NewsDetailedViewModel>(new NewsDetailedNavigation { NewsId = cell.News.NewsId }));
            // The can-execute check reads IsExchangeEnabled, which depends on the features update
            // in Init.
            ShowExchangeCommand = new MvxCommand(() => ShowViewModel<global::FennoVex.Core.MvvmCore.ViewModels.Exchange.ExchangeViewModel>(new ExchangeNavigation()), () => IsExchangeEnabled);
            ShowPaymentTerminalCommand = new MvxCommand(() => ShowViewModel<PaymentTerminalViewModel>());
            ShowWebHelpCommand = new MvxCommand(() => ShowViewModel<WebHelpViewModel>());
        }

        /// <summary>
        /// async void, so the caller cannot await it; every failure is caught here and passed to
        /// ExceptionHandle, and IsLoading is cleared in finally either way.
        /// </summary>
        public async void Init()
        {
            IsLoading = true;
            try
            {
                // Only the features updater runs, so ExchangeAvailable is fresh before its change
                // is raised below.
                await _settingsService.UpdateSettingsAsync(CurrentAppCryptoCurrency, new List<ISettingUpdater> { _featuresSettingsUpdater });
                RaisePropertyChanged(() => IsExchangeEnabled);
                // If this fails, the news load below is skipped.
                await UpdateBalancesAndRateAsync(CancellationToken.None);
                var news = await _newsService.GetNewsListAsync(CancellationToken.None, Constants.ItemsNews_Take, 0);
                // Replaces the collection whole, so one property change covers it.
                News = new MvxObservableCollection<NewsCellViewModel>(news.Select(n => new NewsCellViewModel { News = n }));
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Read through on each access, not cached here.
        /// </summary>
        public bool IsExchangeEnabled => _settingsService.ExchangeAvailable;

        /// <summary>
        /// Every currency the server keeps a balance of for the user.
        /// </summary>
        public IEnumerable<Money> Balances
        {
            get => _balances;
            private set
            {
                _balances = value;
                RaisePropertyChanged(() => Balances);
                // Balance derives from Balances, so both change events are raised.
                RaisePropertyChanged(() => Balance);
            }
        }

        /// <summary>
        /// The balance of the current crypto currency; zero when the server keeps none.
        /// </summary>
        public decimal Balance
        {
            get
            {
                var code = _salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency);
                // For example, with balances BTC 0.5 and RUB 100 and BTC current, Balance is 0.5;
                // with LTC current it is 0, as no entry matches.
                return _balances.FirstOrDefault(m => m.Code == code)?.Sum ?? 0m;
            }
        }

        /// <summary>
        /// One unit of the current crypto currency in the payment currency; null until known.
        /// </summary>
        public decimal? Rate
        {
            get => _rate;
            private set
            {
                _rate = value;
                RaisePropertyChanged(() => Rate);
            }
        }

        public MvxObservableCollection<NewsCellViewModel> News
        {
            get => _news;
            private set
            {
                _news = value;
                RaisePropertyChanged(() => News);
            }
        }

        public ICommand ChangeCurrencyCommand { get; }

        public ICommand ShowNewsCommand { get; }

        public ICommand ShowExchangeCommand { get; }

        /// <summary>
        /// The payment terminals and the help page are opened from the home screen only.
        /// </summary>
        public ICommand ShowPaymentTerminalCommand { get; }

        public ICommand ShowWebHelpCommand { get; }

        public void OnReturnedFromBackground()
        {
            // Guarded because a working timer must not be started again; the Timer class here
            // throws TimerAlreadyStartedException in that case.
            if (!_updateTimer.IsWorking)
            {
                _updateTimer.Start(UpdateIntervalMillis);
            }
        }

        public void OnMovedToBackground()
        {
            // Ends the periodic updates; a later return starts a new run.
            _updateTimer.Stop();
        }

        /// <summary>
        /// The choice is kept in the settings, so the other screens work in it too.
        /// </summary>
        private void ChangeCurrency(Currency currency)
        {
            // Set before Refresh, which matches rates against CurrentAppCryptoCurrency.
            _settingsService.CurrentCryptoCurrency = currency;
            RaisePropertyChanged(() => CurrentAppCryptoCurrency);
            // Raised at once from the balances already held, before Refresh brings new ones.
            RaisePropertyChanged(() => Balance);
            Refresh();
        }

        /// <summary>
        /// Also run when another screen has moved an amount (BalanceChangedMessage).
        /// </summary>
        private async void Refresh()
        {
            // async void like Init, so errors are handled here and the caller goes on without
            // waiting.
            try
            {
                await UpdateBalancesAndRateAsync(CancellationToken.None);
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }

        private async Task UpdateBalancesAndRateAsync(CancellationToken ct)
        {
            // ToList reads the result once, so Balance's repeated searches don't enumerate it
            // again.
            Balances = (await _balanceListRemoteService.GetBalanceListAsync(ct)).ToList();

            // Read once so the request and the match below use the same payment currency.
            var paymentCurrency = _settingsService.CurrentPaymentCurrency;
            var rates = await _ratesService.GetRatesAsync(paymentCurrency, true);
            // Picks the rate from the current crypto currency to the payment currency, e.g. BTC to
            // RUB; with no such pair in the list, Rate becomes null.
            Rate = rates.FirstOrDefault(r => r.From == CurrentAppCryptoCurrency && r.To == paymentCurrency)?.Rate;
        }
    }
}
