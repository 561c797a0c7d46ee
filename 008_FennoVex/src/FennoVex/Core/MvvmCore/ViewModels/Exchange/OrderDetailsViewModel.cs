/*
 * Shows the details of a buy offer passed in through navigation and, on Continue, places the order
 * and moves to BuyOrderViewModel. The navigation object arrives either as a JSON string or already
 * typed. Both forms end in Initialize, which copies its values into bindable properties. Their
 * setters also refresh the formatted labels derived from them. Cancel only closes this view.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using static FennoVex.Core.MvvmCore.BaseViewModel;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange
{
    using FennoVex.Core.BLL.Abstraction.Models;
    using FennoVex.Core.BLL.Abstraction.Models;
    using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
    using System;
    using System.Threading.Tasks;

    public class OrderDetailsViewModel : BaseViewModel, IChildView, IMvxViewModelInitializer<OrderBuyNavigation>
    {
        private IMvxCommand _cancelCommand;
        private IMvxCommand _continueCommand;
        private IExchangeService _exchangeService;
        public Action CloseAction;
        private readonly IMvxJsonConverter _jsonConverter;
        private decimal _cryptoBalance;
        private decimal _rate;
        private FeeModel _feeModel;
        private int? _id;
        private decimal _fiatAmount;
        private Currency _fiatCurrency;

        public OrderDetailsViewModel(ConstructorParameters baseParameters,
                                     IMvxJsonConverter jsonConverter,
                                     IExchangeService exchangeService) : base(baseParameters)
        {
            _exchangeService = exchangeService ?? throw new ArgumentNullException(nameof(exchangeService));
            _jsonConverter = jsonConverter;
        }

        /// <summary>
        /// String form of the navigation parameter: the JSON is deserialized into
        /// OrderBuyNavigation with the injected converter before going through the same Initialize
        /// path.
        /// </summary>
        public async Task Init(string parameter)
        {
            var nav = _jsonConverter.DeserializeObject<OrderBuyNavigation>(parameter);

            await Initialize(nav);
        }

        public async Task Init(OrderBuyNavigation parameter)
        {
            await Initialize(parameter);
        }

        private async Task Initialize(OrderBuyNavigation nav)
        {
            // A null object or a zero crypto balance leaves every property at its default.
            // Continue would then send Id 0, FiatAmount 0 and a null FeeModel.
            if (nav == null || nav.CryptoBalance == 0)
            {
                return;
            }

            CryptoBalance = nav.CryptoBalance;
            Rate = nav.Rate;
            FiatAmount = nav.FiatAmount;
            FeeModel = nav.FeeModel;
            Id = nav.Id;
            FiatCurrency = nav.FiatCurrency;
        }

        public IMvxCommand ContinueCommand
        {
            get
            {
                _continueCommand = _continueCommand ?? new MvxCommand(async () => await ContinueAsync());

                return _continueCommand;
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(CancelAsync);

                return _cancelCommand;
            }
        }

        public decimal CryptoBalance
        {
            get => _cryptoBalance;

            set
            {
                _cryptoBalance = value;
                RaisePropertyChanged(() => CryptoBalance);
                // CryptoBalanceLable is computed from this value, so its change is raised here as
                // well.
                RaisePropertyChanged(() => CryptoBalanceLable);
            }
        }

        public decimal Rate
        {
            get => _rate;
            set
            {
                _rate = value;
                RaisePropertyChanged(() => Rate);
                // RateLabel formats this value, so it is refreshed together with Rate.
                RaisePropertyChanged(() => RateLabel);
            }
        }

        public FeeModel FeeModel
        {
            get => _feeModel;
            set
            {
                _feeModel = value;
                RaisePropertyChanged(() => FeeModel);
            }
        }

        public int? Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => Id);
            }
        }

        public decimal FiatAmount
        {
            get => _fiatAmount;
            set
            {
                _fiatAmount = value;
                RaisePropertyChanged(() => FiatAmount);
                // Sum formats FiatAmount and has no setter of its own; this is its only change
                // notification.
                RaisePropertyChanged(() => Sum);
            }
        }

        public Currency FiatCurrency
        {
            get => _fiatCurrency;
            set
            {
                _fiatCurrency = value;
                RaisePropertyChanged(() => FiatCurrency);
            }
        }

        public string Sum
        {
            // Sum and RateLabel use the same "RateCurrency" format text, inserting the value with
            // N2, e.g. 1234.5 becomes "1,234.50" in a culture with comma grouping.
            get => string.Format(TextSource.GetText("RateCurrency"), FiatAmount.ToString("N2"));
        }

        public string RateLabel
        {
            get => string.Format(TextSource.GetText("RateCurrency"), Rate.ToString("N2"));
        }

        /// <summary>
        /// Uses the decimal's default ToString, which keeps the value's own scale, so trailing
        /// zeros are not trimmed.
        /// </summary>
        public string CryptoBalanceLable => $"{CryptoBalance}";

        #region Methods

        /// <summary>
        /// IsLoading is cleared in finally on success, on failure and after the early return in
        /// catch. Navigation happens only when BuyOrderAsync completes without throwing.
        /// BuyOrderViewModel then reads the created order back through GetExchangeTransaction.
        /// </summary>
        private async Task ContinueAsync()
        {
            try
            {
                IsLoading = true;

                // A null Id is sent as 0.
                await _exchangeService.BuyOrderAsync(Id.GetValueOrDefault(), FiatAmount, FiatCurrency, FeeModel);

                ShowViewModel<Order.BuyOrderViewModel>();
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
                return;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Closes this view through Close(this) without calling the exchange service.
        /// </summary>
        private void CancelAsync()
        {
            Close(this);
        }

        #endregion
    }
}
