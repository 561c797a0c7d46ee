/*
 * Dialog view model for placing a new sell order or changing an existing one. Initialize reads the
 * OrderNavigation, picks create or edit mode, fills rate and amount, loads the first external Qiwi
 * wallet, then builds the OK command and title and publishes DialogOpenMessage. Setting Rate or
 * AmountCryptoCurrency recomputes FeeAmount, OrderCost and IsOkButtonEnabled in that order. The OK
 * command either publishes a CreateEditExchangeOrderMessage or, when no wallet exists, a
 * QIWIWalletBindingMessage, and calls CloseAction.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.Messages;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange.Order
{
    public class CreateEditExchangeOrderViewModel : BaseViewModel,
                                                    IMvxViewModelInitializer<OrderNavigation>
    {

        #region Fields

        private IMvxCommand _createEditOrderCommand;

        private IMvxCommand _closeCommand;
        private readonly IMvxJsonConverter _jsonConverter;

        private CurrencyFormat _fiatCurrencyFormat;
        private CurrencyFormat _cryptoCurrencyFormat;

        /// <summary>
        /// Only assigned in edit mode; create mode leaves it 0 and publishes a null order id
        /// instead.
        /// </summary>
        private int _orderId;

        private decimal _feeAmount;

        private FeeModel _feeModel;

        private decimal? _rate;

        private decimal _orderCost;

        private decimal? _amountCryptoCurrency;

        /// <summary>
        /// Set from outside to dismiss the dialog; every call uses ?.Invoke, so an unset action
        /// does nothing.
        /// </summary>
        public Action CloseAction;

        private ExternalAddressInfo _qiwiWallet;
        private bool _isOkButtonEnabled;
        #endregion

        #region Properties

        /// <summary>
        /// Taken from nav.IsCreation; decides which handler the OK command runs and which title is
        /// shown.
        /// </summary>
        private bool _isCreation { get; set; }

        public decimal MaxAmountCryptoCurrency { get; set; }
        public decimal MaxAmountFiatCurrency { get; set; }


        public string Title { get; set; }

        #endregion

        #region c-t

        public CreateEditExchangeOrderViewModel(ConstructorParameters baseParameters,
                                                IMvxJsonConverter jsonConverter) : base(baseParameters)
        {
            _jsonConverter = jsonConverter;
        }

        /// <summary>
        /// Deserializes the JSON parameter into an OrderNavigation and runs the same Initialize as
        /// the navigation constructor.
        /// </summary>
        public async Task Init(string parameter)
        {
            var nav = _jsonConverter.DeserializeObject<OrderNavigation>(parameter);
            Initialize(nav);
        }

        public async Task Init(OrderNavigation nav)
        {

        }

        public CreateEditExchangeOrderViewModel(ConstructorParameters baseParameters,
                                                OrderNavigation nav) : base(baseParameters)
        {
            if (nav == null)
            {
                throw new ArgumentNullException(nameof(nav));
            }
            Initialize(nav);
        }
        #endregion

        /// <summary>
        /// Counterpart of the DialogOpenMessage published at the end of Initialize.
        /// </summary>
        public void PublishDialogClosedMessage()
        {
            Messenger.Publish(new DialogClosedMessage(this));
        }

        #region Private methods
        /// <summary>
        /// The formats and _feeModel must be assigned before Rate and AmountCryptoCurrency, because
        /// those setters call UpdateFee and UpdateOrderCost, which read them. Rate is set first
        /// while the amount is still null, so that pass treats the amount as zero; the amount
        /// setter then recomputes with both values.
        /// </summary>
        private async void Initialize(OrderNavigation nav)
        {
            _isCreation = nav.IsCreation;
            _feeModel = nav.FeeModel;
            _cryptoCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.XRP];

            _fiatCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.RUB];

            MaxAmountFiatCurrency = _settingsService.MaxFXPeopleRate;

            if (_isCreation)
            {
                Rate = nav.Rate;
                // In creation the whole crypto balance is the limit, and the amount starts at that
                // limit.
                MaxAmountCryptoCurrency = nav.CryptoBalance;
                AmountCryptoCurrency = MaxAmountCryptoCurrency;
            }
            else
            {
                Rate = nav.Order.Rate;
                // In editing the limit is the balance plus the order's current Remainder, and the
                // amount starts from that Remainder.
                MaxAmountCryptoCurrency = nav.CryptoBalance + nav.Order.Remainder;
                _orderId = nav.Order.Id;
                AmountCryptoCurrency = nav.Order.Remainder;
            }

            // The command and title are built only after this await, so CreateEditOrderCommand
            // stays null and Title unset until the wallet lookup completes.
            var wallets = await QiwiServise.GetExternalAddresses();

            // A null or empty result leaves QiwiWallet null, which makes the OK command request
            // wallet binding instead of publishing the order.
            QiwiWallet = wallets != null && wallets.Length > 0 ? wallets[0] : null;

            InitializeCommands();

            SetTitle();

            Messenger.Publish(new DialogOpenMessage(this));
        }

        private void InitializeCommands()
        {
            if (_isCreation)
            {
                _createEditOrderCommand = new MvxCommand(CreateOrder);
            }
            else
            {
                _createEditOrderCommand = new MvxCommand(EditOrder);
            }

            // The command property only returns the field, so bindings have to be told it changed
            // once it is built after the await.
            RaisePropertyChanged(() => CreateEditOrderCommand);
        }

        private void SetTitle()
        {
            Title = _isCreation ? TextSource.GetText("PlaceSellOrder") : TextSource.GetText("ChangeSellOrder");
            RaisePropertyChanged(() => Title);
        }

        /// <summary>
        /// Fee in fiat terms: crypto amount times rate times the fee fraction, with nulls counted
        /// as zero; e.g. 100 at rate 2 with Fee 0.01 gives 2.
        /// </summary>
        private void UpdateFee()
        {
            var rate = _rate ?? decimal.Zero;
            var amountCrypto = _amountCryptoCurrency ?? decimal.Zero;

            FeeAmount = amountCrypto * rate * _feeModel.Fee;
        }

        private void CreateOrder()
        {
            var rate = _rate ?? decimal.Zero;
            var amountCrypto = _amountCryptoCurrency ?? decimal.Zero;

            PublishCreateEditExchangeOrderMessage(amountCrypto, rate);
        }
        private void EditOrder()
        {
            var rate = _rate ?? decimal.Zero;
            var amountCrypto = _amountCryptoCurrency ?? decimal.Zero;
            PublishCreateEditExchangeOrderMessage(amountCrypto, rate, _orderId);
        }

        /// <summary>
        /// Without a wallet it closes first and then asks for wallet binding; otherwise it
        /// publishes the order args and closes afterwards. FiatAmount is left at its default of
        /// zero, and Id is null for a new order.
        /// </summary>
        private async void PublishCreateEditExchangeOrderMessage(decimal cryptoAmount, decimal rate, int? orderId = null)
        {
            if (QiwiWallet == null)
            {
                CloseAction?.Invoke();
                Messenger.Publish(new QIWIWalletBindingMessage(this));
            }
            else
            {
                var messageArgs = new ExchangeOrderMessageArgs
                {
                    Id = orderId,
                    CryptoAmount = cryptoAmount,
                    Rate = rate,
                    FeeModel = _feeModel
                };
                Messenger.Publish(new CreateEditExchangeOrderMessage(this, messageArgs));
                CloseAction?.Invoke();
            }
        }

        private void Close()
        {
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Net fiat proceeds: amount times rate minus the fee rounded up by the fiat format, then
        /// truncated; for 100 at rate 2 with FeeAmount 2 it is Truncate(200 - Ceiling(2)). Reads
        /// FeeAmount, so UpdateFee has to run before it.
        /// </summary>
        void UpdateOrderCost()
        {
            var rate = _rate ?? decimal.Zero;
            var amountCrypto = AmountCryptoCurrency ?? decimal.Zero;

            OrderCost = _fiatCurrencyFormat.Truncate(amountCrypto * rate - _fiatCurrencyFormat.Ceiling(FeeAmount));
        }

        void ToggleEnableOkButton()
        {
            // A null Rate or amount makes the lifted comparison false, so the button stays off
            // until both are positive.
            IsOkButtonEnabled = Rate > 0 && AmountCryptoCurrency > 0;
        }
        #endregion

        #region Public properties
        public decimal FeeAmount
        {
            get => _feeAmount;
            set
            {
                _feeAmount = value;
                RaisePropertyChanged(() => FeeAmount);
            }
        }

        public decimal? AmountCryptoCurrency
        {
            get => _amountCryptoCurrency;
            set
            {
                // The value goes through the crypto format's Truncate before being stored; the
                // three following calls keep this order so OrderCost uses the new fee.
                if (value.HasValue) value = _cryptoCurrencyFormat.Truncate(value.Value);
                _amountCryptoCurrency = value;
                RaisePropertyChanged(() => AmountCryptoCurrency);
                UpdateFee();
                UpdateOrderCost();
                ToggleEnableOkButton();
            }
        }

        public decimal OrderCost
        {
            get => _orderCost;
            set
            {
                _orderCost = value;
                RaisePropertyChanged(() => OrderCost);
            }
        }

        public decimal? Rate
        {
            get => _rate;
            set
            {
                // Stored as given, unlike the amount, and runs the same recalculation chain as
                // AmountCryptoCurrency.
                _rate = value;
                RaisePropertyChanged(() => Rate);
                UpdateFee();
                UpdateOrderCost();
                ToggleEnableOkButton();
            }
        }

        public ExternalAddressInfo QiwiWallet
        {
            get => _qiwiWallet;
            set
            {
                _qiwiWallet = value;
                RaisePropertyChanged(() => QiwiWallet);
            }
        }

        public bool IsOkButtonEnabled
        {
            get => _isOkButtonEnabled;
            set
            {
                _isOkButtonEnabled = value;
                RaisePropertyChanged(() => IsOkButtonEnabled);
            }
        }
        #endregion

        #region ICommands
        public IMvxCommand CreateEditOrderCommand => _createEditOrderCommand;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(Close));
        #endregion
    }
}
