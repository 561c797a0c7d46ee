/*
 * Dialog view model for buying from an existing sell order, with the amount entered in fiat.
 * Initialize takes the order id, rate and fee model from OrderNavigation, computes the largest
 * fiat spend and starts the amount there. Every change to AmountFiatCurrency recomputes the fee
 * and then the crypto amount received. BuyCurrency publishes an ExchangeOrderBuyingMessage with
 * these values and closes through CloseAction.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange.Order
{
    public class OrderBuyingViewModel : BaseViewModel,
                                        IMvxViewModelInitializer<OrderNavigation>
    {
        #region Fields
        private decimal _amountCryptoCurrency;

        private decimal _feeAmount;

        private FeeModel _feeModel;

        private decimal _rate;

        private decimal? _amountFiatCurrency;

        private int _orderId;

        private readonly IMvxJsonConverter _jsonConverter;

        private IMvxCommand _buyCurrencyCommand;

        private IMvxCommand _closeCommand;

        public Action CloseAction;

        private CurrencyFormat _fiatCurrencyFormat;
        private CurrencyFormat _cryptoCurrencyFormat;
        #endregion

        #region Public properties

        public decimal MaxPurhchaseAmout { get; private set; }

        public decimal AmountCryptoCurrency
        {
            get => _amountCryptoCurrency;
            set
            {
                _amountCryptoCurrency = _cryptoCurrencyFormat.Truncate(value);
                RaisePropertyChanged(() => AmountCryptoCurrency);
            }
        }

        public decimal FeeAmount
        {
            get => _feeAmount;
            set
            {
                _feeAmount = value;
                RaisePropertyChanged(() => FeeAmount);
            }
        }

        public decimal? AmountFiatCurrency
        {
            get => _amountFiatCurrency;
            set
            {
                // The value is cut by the fiat format's Truncate; UpdateAll then recalculates
                // FeeAmount and AmountCryptoCurrency.
                if (value.HasValue) value = _fiatCurrencyFormat.Truncate(value.Value);
                _amountFiatCurrency = value;
                RaisePropertyChanged(() => AmountFiatCurrency);
                UpdateAll();
            }
        }

        /// <summary>
        /// Setting Rate triggers no recalculation, so Initialize has to assign it before
        /// AmountFiatCurrency, whose setter divides by it.
        /// </summary>
        public decimal Rate
        {
            get => _rate;
            set
            {
                _rate = value;
                RaisePropertyChanged(() => Rate);
            }
        }

        #endregion

        #region c-t

        /// <summary>
        /// Both constructors set the formats because the amount setters read them.
        /// </summary>
        public OrderBuyingViewModel(ConstructorParameters baseParameter, IMvxJsonConverter jsonConverter) : base(baseParameter)
        {
            _fiatCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.RUB];
            _cryptoCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.XRP];
            _jsonConverter = jsonConverter;
        }

        public OrderBuyingViewModel(ConstructorParameters baseParameter, OrderNavigation nav) : base(baseParameter)
        {
            if (nav == null)
            {
                throw new ArgumentNullException();
            }

            _fiatCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.RUB];
            _cryptoCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.XRP];

            Initialize(nav);
        }
        #endregion

        public async Task Init(OrderNavigation nav)
        {

        }

        public async Task Init(string parameter)
        {
            var nav = _jsonConverter.DeserializeObject<OrderNavigation>(parameter);
            Initialize(nav);
        }

        public void PublishDialogClosedMessage()
        {
            Messenger.Publish(new DialogClosedMessage(this));
        }

        private void Initialize(OrderNavigation nav)
        {
            _feeModel = nav.FeeModel;
            // _feeModel is already set above, since assigning AmountFiatCurrency below runs
            // UpdateFee, which reads it.
            _orderId = nav.Order.Id;
            Rate = nav.Order.Rate;

            // The largest fiat spend grosses up the order's value for the fee: total is Remainder
            // times Rate, truncated, then divided by (1 - Fee) and truncated again. E.g. Remainder
            // 50, Rate 2, Fee 0.02 gives total 100 and about 102.04 before the final truncate. A
            // Fee of 1 makes the divisor zero and the division throws.
            var total = nav.Order.Remainder * nav.Order.Rate;
            total = _fiatCurrencyFormat.Truncate(total);
            var maxAmount = total / (decimal.One - _feeModel.Fee);
            maxAmount = _fiatCurrencyFormat.Truncate(maxAmount);
            MaxPurhchaseAmout = maxAmount;
            AmountFiatCurrency = MaxPurhchaseAmout;

            Messenger.Publish(new DialogOpenMessage(this));
        }

        private void UpdateFee()
        {
            var amount = _amountFiatCurrency ?? decimal.Zero;

            // amount - amount × (1 - Fee) equals amount × Fee, rounded up by the fiat format; e.g.
            // 102.04 at Fee 0.02 gives 2.0408 before the Ceiling.
            FeeAmount = _fiatCurrencyFormat.Ceiling(amount - amount * (decimal.One - _feeModel.Fee));
        }

        private void UpdateAmountCryptoCurrency()
        {
            var amount = _amountFiatCurrency ?? decimal.Zero;

            // Fiat left after the fee, divided by the rate; a zero rate yields zero instead of a
            // division error.
            var amountCryptoCurrency = _rate == decimal.Zero ? decimal.Zero : (amount - _feeAmount) / _rate;

            AmountCryptoCurrency = _cryptoCurrencyFormat.Truncate(amountCryptoCurrency);
        }
        /// <summary>
        /// UpdateFee runs first because UpdateAmountCryptoCurrency reads the fee it stores.
        /// </summary>
        public void UpdateAll()
        {
            UpdateFee();
            UpdateAmountCryptoCurrency();
        }

        /// <summary>
        /// Expects AmountFiatCurrency to be set; does nothing when it is null.
        /// </summary>
        private void BuyCurrency()
        {
            if (!AmountFiatCurrency.HasValue)
            {
                return;
            }

            // CryptoAmount is the value already computed by UpdateAll; FiatAmount is the truncated
            // entry before the fee is taken off.
            var args = new ExchangeOrderMessageArgs
            {
                Id = _orderId,
                CryptoAmount = AmountCryptoCurrency,
                FiatAmount = AmountFiatCurrency.Value,
                Rate = Rate,
                FeeModel = _feeModel
            };

            Messenger.Publish(new ExchangeOrderBuyingMessage(this, args));
            CloseAction?.Invoke();
        }

        private void Close()
        {
            CloseAction?.Invoke();
        }

        #region ICommands
        public IMvxCommand BuyCurrencyCommand => _buyCurrencyCommand ?? (_buyCurrencyCommand = new MvxCommand(BuyCurrency));
        /// <summary>
        /// Both commands are created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(Close));
        #endregion
    }
}
