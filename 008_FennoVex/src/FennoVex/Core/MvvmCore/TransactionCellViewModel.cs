/*
 * Turns one TransactionInfo into the display strings of a transaction list cell: description,
 * amounts, balance, recipient, status, fee and date, all read from the wrapped transaction each
 * time a getter runs. Wording comes from the text source, currency letter codes from the currency
 * service, and the history currency and phone formatting from the parent view model. Every state
 * change goes through Update, which hands the cell to the refresh action so the list can redraw
 * it. Outbound blockchain transfers also keep a countdown of remaining wait time that an outside
 * caller lowers once per second through DecreaseElapsedTime.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.Common;

namespace FennoVex.Core.MvvmCore
{
    public class TransactionCellViewModel : BaseCellViewModel, IComparable
    {
        /// <summary>
        /// Step in seconds that DecreaseElapsedTime takes off the countdown; it has to match how
        /// often the outside timer calls that method.
        /// </summary>
        private const int _updateTimerIntervalS = 1;

        /// <summary>
        /// Not null-checked, yet amount formatting, Balance and phone recipients dereference it, so
        /// those members need a real parent.
        /// </summary>
        private readonly TransactionsViewModel _parentViewModel;
        private readonly ISupportGlobalSource _textSource;
        private readonly TimeSpan _maximumWaitTime;
        private readonly ICurrencyInfoService _currencyInfoService;
        /// <summary>
        /// Denominator shown by ConfirmationsElapsed, for example "2/6" when two of six recommended
        /// confirmations have arrived.
        /// </summary>
        private int _confirmationsRecommended;

        /// <summary>
        /// Remaining wait time rather than time passed; it stays zero unless the constructor starts
        /// the countdown.
        /// </summary>
        private TimeSpan _timeElapsed;
        private TransactionInfo _transaction;
        private object _statusTimerLocker = new object();

        /// <summary>
        /// Receives the old cell and the new cell; every setter and Update call routes through it.
        /// </summary>
        private Action<TransactionCellViewModel, TransactionCellViewModel> _refreshAction;


        public TransactionCellViewModel(TransactionInfo transaction, TimeSpan maximumWaitTime, int confirmationsRecommended,
            bool startUpdateTimer, ISupportGlobalSource textSource, Action<TransactionCellViewModel, TransactionCellViewModel> refreshAction,            
            ICurrencyInfoService currencyInfoService, TransactionsViewModel parentViewModel)

        {
            _transaction = transaction ?? throw new ArgumentNullException("transaction");
            _maximumWaitTime = maximumWaitTime;
            _confirmationsRecommended = confirmationsRecommended;
            _textSource = textSource ?? throw new ArgumentNullException("textSource");
            _refreshAction = refreshAction ?? throw new ArgumentNullException("refreshAction");
            _currencyInfoService = currencyInfoService ?? throw new ArgumentNullException("currencyInfoService");
            _parentViewModel = parentViewModel;

            // Only outbound transfers to an external blockchain get a countdown, and only when the
            // caller asks for it; every other cell keeps TimeElapsed at zero.
            if (_transaction.TransactionType == TransactionType.Outbound && _transaction.TransferType == TransferTypes.ToExternalBlockchain)
            {
                if (startUpdateTimer)
                {
                    // This sets TimeElapsed through its property, which already calls the refresh
                    // action, so _refreshAction must be assigned above before this runs.
                    InitElapsedTime();
                }
            }
        }

        /// <summary>
        /// With no argument, the cell passes itself as both old and new item.
        /// </summary>
        public void Update(TransactionCellViewModel oldItem = null)
        {
            _refreshAction(oldItem ?? this, this);
        }

        private void InitElapsedTime()
        {
            // Wait budget minus age of the transaction: with a 10 minute maximum and a transaction
            // created 3 minutes ago, the countdown starts at 7 minutes. A transaction older than
            // the budget gives a negative value, which is clamped to zero.
            TimeSpan remainingTime = _maximumWaitTime - (DateTime.UtcNow - _transaction.Created);
            if(remainingTime > TimeSpan.Zero) TimeElapsed = remainingTime;
            else TimeElapsed = TimeSpan.Zero;
        }

        public void DecreaseElapsedTime()
        {
            // Each call removes one interval and clamps at zero, so extra calls after expiry keep
            // the value at zero and still trigger a refresh.
            TimeSpan newTime = TimeElapsed - TimeSpan.FromSeconds(_updateTimerIntervalS);
            if (newTime < TimeSpan.Zero) TimeElapsed = TimeSpan.Zero;
            else TimeElapsed = newTime;
        }

        private bool CheckTimerStopCondition()
        {
            // The countdown is over once it reaches zero or the status leaves "new", for example
            // after the transaction moves on to confirmation.
            if(TimeElapsed <= TimeSpan.Zero || Status != "new") return true;
            return false;
        }

        private string GetOutboundDescription()
        {
            // Checks run in order and the first matching transfer type wins; an unmatched type
            // falls through to the generic "Transfer" text.
            if (Transaction.TransferType == TransferTypes.WithdrawalToAccount)
                return _textSource.GetText("WithdrawTransfer") ?? "";

            if (Transaction.TransferType == TransferTypes.WithdrawalForFiat)
                return _textSource.GetText("Withdrawal") ?? "";


            if (Transaction.TransferType == TransferTypes.WithdrawalForP2P)
                return string.Format(_textSource.GetText("BuyOnP2P"), Transaction.Amount.ToString("N2"));


            if (Transaction.TransferType == TransferTypes.ToExchange)
            {              
                // buyer
                if (!string.IsNullOrEmpty(Transaction.Recipient) && Transaction.Recipient.Contains("buy_"))                    
                    return _textSource.GetText("BuyOnExchange");
                else
                    return string.Format(_textSource.GetText("CreatedOrderFor"), GetAmountInCorrectFormat(Transaction.Amount));
            }


            return _textSource.GetText("Transfer");
        }


        private string GetInboundDescription()
        {
            // Inbound texts are chosen by PaymentType, and the first match wins; the final
            // fallback names the sender.
            if(Transaction.PaymentType == PaymentTypeCollection.Reward)
                return _textSource.GetText("Referral") + " " + Transaction.Recipient;
            if(Transaction.PaymentType == PaymentTypeCollection.Gift)
                return _textSource.GetText("TransferFrom") + " Nimbus Wallet";

            if (Transaction.PaymentType == PaymentTypeCollection.CreditCard)
            {
                // Card top-ups show the source amount, not Amount: 1234.567 rounds to 1234.57 and
                // "N2" gives "1,234.57" before the helper adjusts the commas.
                string amount = Utils.RemoveRedundantCommas(Math.Round(Transaction.SourceAmount, 2).ToString("N2"));
                CurrencyInfo currency = _currencyInfoService.GetCurrencyInfo(Transaction.SourceCode);
                // An unknown source code leaves the letter code empty rather than failing.
                string letterCode = currency?.LetterCode ?? string.Empty;
                return _textSource.GetText("AddingSum") + " " + amount + " " + letterCode;
            }

            if(Transaction.PaymentType == PaymentTypeCollection.InboundExternal)
                return _textSource.GetText("TransferFromBlockchain");

            if(Transaction.PaymentType == PaymentTypeCollection.Terminal)
                return _textSource.GetText("TransferFromPaymentTerminal");

            // Compared with a literal here, and Amount is passed without the "N2" formatting that
            // the exchange branch below applies.
            if (Transaction.PaymentType == "p2p")
            {                
                return string.Format(_textSource.GetText("SellOnP2P"), Transaction.Amount);
            }

            if (Transaction.PaymentType == PaymentTypeCollection.Exchange)
            {
                if(Transaction.SubPaymentType == ExchangeSubPaymentTypeCollection.Cancel)
                    return string.Format(_textSource.GetText("CancelledOrderFor"), GetAmountInCorrectFormat(Transaction.Amount));
                else if(Transaction.SubPaymentType == ExchangeSubPaymentTypeCollection.BuyerInbound)
                    return _textSource.GetText("BuyOnExchange");
                else if(Transaction.OriginId != null)
                    return string.Format(_textSource.GetText("SellOnP2P"), Transaction.Amount.ToString("N2"));
                else
                    return _textSource.GetText("SellOnExchange");
            }

            return _textSource.GetText("TransferFrom") + " " + Transaction.Sender;
        }

        public TransactionInfo Transaction
        {
            get
            {

                    return _transaction;

            }
            // oldItem refers to this same instance, so the refresh action receives this cell as
            // both arguments after the new transaction is stored.
            set
            {
                    var oldItem = this;
                    _transaction = value;
                    Update(oldItem);
            }
        }

        /// <summary>
        /// Private because only the countdown methods change it; each change refreshes the cell, so
        /// the display follows every tick.
        /// </summary>
        private TimeSpan TimeElapsed
        {
            get
            {
                return _timeElapsed;
            }
            set
            {
                    var oldItem = this;
                    _timeElapsed = value;
                    Update(oldItem);

            }
        }

        public string TimeElapsedString
        {
            get
            {

                    // Uses the Minutes and Seconds parts: 125 seconds shows "2m 5s", and 45
                    // seconds shows "45s".
                    if (TimeElapsed.Minutes > 0) return $"{TimeElapsed.Minutes}m {TimeElapsed.Seconds}s";
                    else return $"{TimeElapsed.Seconds}s";

            }
        }

        public string ConfirmationsElapsed
        {
            get
            {

                    return $"{Transaction.TotalConfirmations}/{_confirmationsRecommended}";

            }
        }

        public string Date
        {
            get
            {

                    // Created is converted to local time before formatting, so the text depends on
                    // the device time zone.
                    DateTime date = Transaction.Created.ToLocalTime();
                    return date.ToString("dd MMMM yyyy HH:mm");

            }
            // Setters like this one ignore the value and only trigger a refresh, because the
            // getter always reads from the transaction.
            set { Update(); }
        }

        public TransactionType TransactionType
        {
            get
            {

                    return Transaction.TransactionType;

            }
            set { Update(); }
        }


        public string BtcSum
        {
            get
            {


                    // P2P withdrawals show the related amount, or an empty string when there is
                    // none. Exchange transfers with an OriginId show the raw related amount
                    // followed by "BTC" without rounding. Every other case shows Amount in the
                    // history currency.
                    return
                    (Transaction.TransferType == TransferTypes.WithdrawalForP2P && Transaction.RelatedAmount != null ? GetAmountInCorrectFormat(Transaction.RelatedAmount.Value) :
                        (Transaction.TransferType == TransferTypes.ToExchange && Transaction.OriginId != null ? $"{Transaction.RelatedAmount.GetValueOrDefault()} BTC" :
                            (Transaction.TransferType == TransferTypes.WithdrawalForP2P ? string.Empty : GetAmountInCorrectFormat(Transaction.Amount))))
                        ?? "";
            }
            set { Update(); }
        }

        public string TransactionDescription
        {
            get
            {
                // Reads the TransactionType property, so the choice follows the current
                // transaction.
                switch (TransactionType)
                {

                    case TransactionType.Inbound:
                        return GetInboundDescription();

                    case TransactionType.Outbound:
                        return GetOutboundDescription();

                    default: return string.Empty;

                }
            }
            set { Update(); }
        }

        public string PaymentType
        {
            get
            {

                    return Transaction.PaymentType;

            }
            set { Update(); }
        }

        public string Recepient
        {
            get
            {

                    // A stored RecipientDescription always takes precedence; the rules below only
                    // shape the raw Recipient.
                    if (string.IsNullOrEmpty(Transaction.RecipientDescription))
                    {
                        if(Transaction.TransferType == TransferTypes.WithdrawalForFiat)
                            return "***" + Transaction.Recipient.Substring(Transaction.Recipient.Length-4);

                        if(Transaction.TransferType == TransferTypes.ToExternalPhone)
                        {
                            // The asynchronous phone formatting is waited on synchronously, so the
                            // getter blocks until the parent returns the international form of "+"
                            // followed by the stored number.
                            return Task.Run(async () => { return await _parentViewModel.FormatToInternationalAsync('+' + Transaction.Recipient); }).Result;
                        }

                        if (Transaction.TransferType == TransferTypes.ToExchange)
                        {
                            return "";
                        }

                        // Exchange orders
                        if (Transaction.Recipient.Contains("_"))
                            return GetExchangeAmountInCorrectFormat(Transaction.Recipient);

                        return Transaction.Recipient;
                    }
                    else return Transaction.RecipientDescription;

            }
            set
            {
                    var oldItem = this;
                    // Writes into the shared TransactionInfo, so the new description also replaces
                    // the raw recipient in every later read.
                    Transaction.RecipientDescription = value;
                    Update(oldItem);
            }
        }

        private string GetExchangeAmountInCorrectFormat(string recipient)
        {
            // Only the first two parts are used: "0.5_3" gives "0.5" followed by currency id 3 as
            // text, and a recipient with no underscore gives an empty string.
            var vals = recipient.Split(new char[]{'_'});
            if(vals.Length >= 2)
            {
                CurrencyCode curCode = GetCurrencyCodeById(vals[1]);                
                return vals[0] + " " + GetCurrensyAsString(curCode);
            }

            return "";
        }

        private string GetCurrensyAsString(CurrencyCode currency)
        {
            if (currency == CurrencyCode.BTC)
                return "BTC";
            // Formatting an enum gives its member name, or the number itself when no member has
            // that value.
            return string.Format("{0}", currency);
        }

        private CurrencyCode GetCurrencyCodeById(string currencyId)
        {   
            int cid = 0;
            // A failed parse leaves cid at 0, so an unreadable id is treated as currency code 0
            // instead of throwing.
            int.TryParse(currencyId, out cid);         
            return (CurrencyCode)cid;
        }

        private string GetAmountInCorrectFormat(decimal amount)
        {
            string letterCode = _parentViewModel.TransactionHistoryCryptoCurrency.ToString();    
            // Rubles and crypto currencies are rounded to different numbers of decimal places,
            // both taken from Constants.
            int decimalPortionLength = _parentViewModel.TransactionHistoryCryptoCurrency == Currency.RUB ? Constants.Ruble_DigitsAfterDecimalPoint : Constants.CryptoCurrency_DigitsAfterDecimalPoint;
            decimal roundedResult = Math.Round(amount, decimalPortionLength);

            return $"{roundedResult} {letterCode}";
        }

        public string Balance
        {
            get
            {


                    var balanceString = _textSource.GetText("InstantBalance");
                    // P2P withdrawals are always shown in rubles; everything else uses the history
                    // currency of the parent.
                    var currency = Transaction.TransferType == TransferTypes.WithdrawalForP2P ? Currency.RUB.ToString() : _parentViewModel.TransactionHistoryCryptoCurrency.ToString();
                    int decimalPortionLength = currency == "RUB" ? Constants.Ruble_DigitsAfterDecimalPoint : Constants.CryptoCurrency_DigitsAfterDecimalPoint;
                    // P2P withdrawals without a related balance show no balance line at all.
                    if (Transaction.TransferType == TransferTypes.WithdrawalForP2P && Transaction.RelatedBalance == null)
                        return string.Empty;
                    // P2P balances are rounded to 8 places, exchange transfers with an OriginId
                    // show the related balance unrounded, and all others round InstantBalance to
                    // the digits of their currency.
                    decimal balance = Transaction.TransferType == TransferTypes.WithdrawalForP2P ? Math.Round(Transaction.RelatedBalance ?? 0, 8)
                    : (Transaction.TransferType == TransferTypes.ToExchange && Transaction.OriginId != null ? Transaction.RelatedBalance ?? 0
                        : Math.Round(Transaction.InstantBalance, decimalPortionLength));
                    return balanceString + @": " + balance + $@" {currency}";

            }
            set { Update(); }
        }

        public string TransactionStatus
        {
            get
            {

                    // The order of checks matters: "confirmed_pending" wins first, then every
                    // blockchain transfer shows either Pending for "new" or OnConfirmation for any
                    // other status.
                    if (Status == "confirmed_pending")
                        return _textSource.GetText("ConfirmedPending");

                    if (_transaction.TransferType == TransferTypes.ToExternalBlockchain)
                        return (Status == "new") ? _textSource.GetText("Pending") : _textSource.GetText("OnConfirmation");

                    if (Status == "invalid")
                    {
                        // An invalid phone transfer reads as canceled; invalid transfers of any
                        // other type read as invalid.
                        if (_transaction.TransferType == TransferTypes.ToInternalPhone || _transaction.TransferType == TransferTypes.ToExternalPhone)
                            return _textSource.GetText("Canceled");
                        else
                            return _textSource.GetText("Invalid");
                    }

                    if (Status == "confirmed")
                        return "";      

                    return _textSource.GetText("Pending");

            }
        }

        public decimal FeeValue
        {
            get
            {

                    return Transaction.ClientFee;

            }
            set { Update(); }
        }

        public string FeeLabel
        {
            get
            {

                    // Only outbound transactions with a non-zero fee show a fee line, formatted in
                    // the history currency.
                    if (FeeValue != 0.0m && TransactionType == TransactionType.Outbound)
                    {
                        string amount = GetAmountInCorrectFormat(FeeValue);
                        return _textSource.GetText("FeeLabel") + @": " + amount;
                    }
                    else return "";

            }
        }

        public string Status
        {
            get
            {

                    return Transaction.Status;

            }
            set
            {
                    var oldItem = this;
                    Transaction.Status = value;
                    Update(oldItem);
            }
        }

        /// <summary>
        /// Orders cells by creation time, oldest first; a null or a non-cell object sorts before
        /// this cell.
        /// </summary>
        public int CompareTo(object obj)
        {
            TransactionCellViewModel anotherTransaction = obj as TransactionCellViewModel;
            if (anotherTransaction == null) return 1;
            
            if(Transaction.Created > anotherTransaction.Transaction.Created)
                return 1;
            if (Transaction.Created == anotherTransaction.Transaction.Created)
                return 0;
            
            return -1;
        }

        public override bool Equals(object obj)
        {
            TransactionCellViewModel anotherTransaction = obj as TransactionCellViewModel;
            if (anotherTransaction == null) return false;
            // Two cells are equal when their transactions share a TxKey, even if other fields
            // differ.
            return this.Transaction.TxKey == anotherTransaction.Transaction.TxKey;
        }
    }
}
