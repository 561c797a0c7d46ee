/*
 * Opens a purchase through the transfer gate, turns the reply into invoice details, and hands the
 * transfer to one of two provider services chosen by the reply's gateway string.
 * ExecuteTransferAsync is the entry point: it builds a FundsPurchase, awaits the gate, and
 * declines through the callback when the reply cannot be used. Otherwise it stores the chosen
 * provider and a verification flag in fields. StopTransfer, ContinueStatusChecking and the status
 * properties forward to that stored provider, so they follow the most recent ExecuteTransferAsync
 * call. PurchaseFeedback reuses the same FundsPurchase builder to send session errors back through
 * the gate.
 */
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.Core.AL.Abstraction;
using System;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.ApiShared;
using FennoVex.Core.Common;

namespace FennoVex.Core.BLL.Implementation.Services.Transfer
{
    ///<inheritdoc/>
    public class TransferService : ITransferService
    {
        private ITransferServicePNE _transferServicePNE;

        private ITransferServiceRalnoTec _transferServiceRalnoTec;

        /// <summary>
        /// Set only by ExecuteTransferAsync after the gateway name passes its checks, and null
        /// until then. A call that declines early leaves the earlier provider in place.
        /// </summary>
        private ITransferServiceProvider _transferServiceProvider;

        private ITransferGate _transferGate;

        private ISystemService _systemService;

        private ITransferStatusCheckerPNEFactory _checkerFactory;

        private readonly IMapper<CurrencyCode, Currency?> _currencyMapper;

        public TransferService(ITransferServicePNE transferServicePNE,
                               ITransferServiceRalnoTec transferServiceRalnoTec,
                               ISystemService systemService,
                               ITransferGate transferGate,
                               ITransferStatusCheckerPNEFactory checkerFactory,
                               IMapper<CurrencyCode, Currency?> currencyMapper)
        {
            _transferServicePNE = transferServicePNE ?? throw new ArgumentNullException(nameof(transferServicePNE));
            _transferServiceRalnoTec = transferServiceRalnoTec ?? throw new ArgumentNullException(nameof(transferServiceRalnoTec));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _transferGate = transferGate ?? throw new ArgumentNullException(nameof(transferGate));
            _checkerFactory = checkerFactory;
            _currencyMapper = currencyMapper ?? throw new ArgumentNullException(nameof(currencyMapper));
        }

        /// <summary>
        /// Maps a TransferModel to the gate's purchase request. Both currencies go through
        /// _currencyMapper, and the card number loses its spaces, so "1111 2222" becomes
        /// "11112222". The initiate and feedback paths both use it, so they send the same shape.
        /// </summary>
        private FundsPurchase CreateTransferInitiatingDto(TransferModel transferModel)
        {
            return new FundsPurchase()
            {
                RecencyToken = transferModel.RateRecencyToken,
                SourceMoney = new Money()
                {
                    Code = _currencyMapper.ToEntity(transferModel.Currency),
                    Sum = transferModel.Sum
                },
                TargetMoney = new Money()
                {
                    Code = _currencyMapper.ToEntity(transferModel.CurrencyCrypto),
                    Sum = transferModel.SumCrypto
                },
                Session = new FundsPurchaseSession()
                {
                    CardId = transferModel.CardNumber.Replace(" ", String.Empty),
                    CardHolder = transferModel.CardHolder
                },
                FeeToken = transferModel.FeeToken
            };
        }

        /// <summary>
        /// Returns null when the gate's reply has no InvoiceDetails, and ExecuteTransferAsync
        /// treats that null as a decline. Otherwise it copies each invoice field, stores InvoiceId
        /// as TxKey and takes PaymentGateway from the top level of the reply.
        /// </summary>
        private async Task<InitiateInvoiceDetails> ExecuteTransferInitiatingAsync(TransferModel transferModel)
        {
            FundsPurchase Funds = CreateTransferInitiatingDto(transferModel);

            InitiateTransferResponseDto initiateTransferResponseDto = await _transferGate.InitiateTransferAsync(Funds);

            InitiateInvoiceDetails initiateInvoiceDetails = null;

            if (initiateTransferResponseDto.InvoiceDetails != null)
            {
                initiateInvoiceDetails = new InitiateInvoiceDetails();
                // Also stores the page URL on this service's own ProcessedPaymentPageUrl property.
                // That property keeps the value from the last reply that had invoice details,
                // whether or not the transfer later goes ahead.
                ProcessedPaymentPageUrl = initiateTransferResponseDto.InvoiceDetails.ProcessedPaymentPageUrl;
                initiateInvoiceDetails.PaymentGateway = initiateTransferResponseDto.PaymentGateway;
                initiateInvoiceDetails.AccessToken = initiateTransferResponseDto.InvoiceDetails.AccessToken;
                initiateInvoiceDetails.ClientCardId = initiateTransferResponseDto.InvoiceDetails.ClientCardId;
                initiateInvoiceDetails.Nonce = initiateTransferResponseDto.InvoiceDetails.Nonce;
                initiateInvoiceDetails.PerformTransferUrl = initiateTransferResponseDto.InvoiceDetails.PerformTransferUrl;
                initiateInvoiceDetails.ProcessedPaymentPageUrl = initiateTransferResponseDto.InvoiceDetails.ProcessedPaymentPageUrl;
                initiateInvoiceDetails.Signature = initiateTransferResponseDto.InvoiceDetails.Signature;
                initiateInvoiceDetails.TransferStatusUrl = initiateTransferResponseDto.InvoiceDetails.TransferStatusUrl;
                initiateInvoiceDetails.SourceClientCardId = initiateTransferResponseDto.InvoiceDetails.SourceClientCardId;
                initiateInvoiceDetails.Delay = initiateTransferResponseDto.InvoiceDetails.Delay;
                initiateInvoiceDetails.TxKey = initiateTransferResponseDto.InvoiceDetails.InvoiceId;
                initiateInvoiceDetails.TokenStatus = initiateTransferResponseDto.InvoiceDetails.TokenStatus;
                initiateInvoiceDetails.RetreiveTransferStatusUrl = initiateTransferResponseDto.InvoiceDetails.RetreiveTransferStatusUrl;

            }

            return initiateInvoiceDetails;
        }

        /// <summary>
        /// Builds a decline marked as coming from this application, with the enum's integer value
        /// as ErrorCode, and passes it to the callback right away. The callback must not be null.
        /// </summary>
        private void FennoVexTransferErrorsHandling(FennoVexTransferErrors error, TimeSpan delay, Action<DeclinedTransferStatusModel> declinedTransferStatusCallback)
        {
            var errorStatusModel = new DeclinedTransferStatusModel();
            errorStatusModel.ErrorSource = TransferErrorSource.FennoVexError;
            errorStatusModel.ErrorCode = (int)error;
            errorStatusModel.Delay = delay;
            declinedTransferStatusCallback.Invoke(errorStatusModel);
        }

        /// <summary>
        /// Rebuilds the same purchase request used for initiation, attaches the session's errors
        /// and sends it to the gate's feedback call. Both arguments are required.
        /// </summary>
        public async Task PurchaseFeedback(TransferSession transferSession, TransferModel transferModel)
        {
            if (transferSession == null)
            {
                throw new ArgumentNullException(nameof(transferSession));
            }

            if (transferModel == null)
            {
                throw new ArgumentNullException(nameof(transferModel));
            }

            FundsPurchase Funds = CreateTransferInitiatingDto(transferModel);
            Funds.Session.Errors = transferSession.Errors;
            await _transferGate.PurchaseFeedback(Funds);
        }

        public async Task ExecuteTransferAsync(TransferModel transferModel,
                                               Action<RedirectTransferStatusModel> redirectTransferStatusCallback,
                                               Action<ApprovedTransferStatusModel> approvedTransferStatusCallback,
                                               Action<DeclinedTransferStatusModel> declinedTransferStatusCallback,
                                               Action<TransferErrorModel> transferStatusCheckingErrorCallback,
                                               Func<VerificationApproveModel, Task> verificationApproveCallback)
        {
            if (transferModel == null)
            {
                throw new ArgumentNullException(nameof(transferModel));
            }

            // A new Guid is set before the gate is called, so it changes even when the transfer is
            // declined below.
            LastTransactionGuid = Guid.NewGuid();

            InitiateInvoiceDetails details = await ExecuteTransferInitiatingAsync(transferModel);
            // Three early exits decline without touching any provider. Missing invoice details or
            // an empty gateway name both report EmptyCurrencies with a zero delay. A non-zero
            // Delay reports TokenTooEarly and passes that delay through unchanged.
            if (details == null)
            {
                FennoVexTransferErrorsHandling(FennoVexTransferErrors.EmptyCurrencies, TimeSpan.Zero, declinedTransferStatusCallback);
                return;
            }
            else if (string.IsNullOrEmpty(details.PaymentGateway))
            {
                FennoVexTransferErrorsHandling(FennoVexTransferErrors.EmptyCurrencies, TimeSpan.Zero, declinedTransferStatusCallback);
                return;
            }
            else if (details.Delay != TimeSpan.Zero)
            {
                FennoVexTransferErrorsHandling(FennoVexTransferErrors.TokenTooEarly, details.Delay, declinedTransferStatusCallback);
                return;
            }

            // Gateway names are compared exactly, including case. The plain names pick a provider
            // with verification off, and the Mapping names pick the same provider with
            // verification on. Any other name, such as "paynetEasy", goes to the decline branch.
            if (details.PaymentGateway == ("PaynetEasy"))
            {
                _IsVerificationInProcess = false;
                _transferServiceProvider = _transferServicePNE;
            }
            else if (details.PaymentGateway == ("RalnoTec"))
            {
                _IsVerificationInProcess = false;
                _transferServiceProvider = _transferServiceRalnoTec;
            }
            else if (details.PaymentGateway == ("PaynetEasyMapping"))
            {
                _IsVerificationInProcess = true;
                _transferServiceProvider = _transferServicePNE;
            }
            else if (details.PaymentGateway == ("RalnoTecMapping"))
            {
                _IsVerificationInProcess = true;
                _transferServiceProvider = _transferServiceRalnoTec;
            }
            else
            {
                FennoVexTransferErrorsHandling(FennoVexTransferErrors.EmptyCurrencies, TimeSpan.Zero, declinedTransferStatusCallback);
                return;
            }

            if (IsVerificationInProcess)
            {
                // The verification callback is awaited before the provider starts, so the transfer
                // waits for it to finish. The callback is used only when verification is on.
                await verificationApproveCallback.Invoke(new VerificationApproveModel());
            }

            // Returns when the provider's own ExecuteTransferAsync returns. Final outcomes reach
            // the caller later through the callbacks passed here.
            await _transferServiceProvider.ExecuteTransferAsync(transferModel, 
                                                                details,
                                                                redirectTransferStatusCallback, 
                                                                approvedTransferStatusCallback, 
                                                                declinedTransferStatusCallback, 
                                                                transferStatusCheckingErrorCallback);
        }

        /// <summary>
        /// Can be called before any transfer; it does nothing when no provider has been chosen.
        /// </summary>
        public void StopTransfer()
        {
            if(_transferServiceProvider != null)
            {
                _transferServiceProvider.StopTransfer();
            }
        }

        /// <summary>
        /// Requires ExecuteTransferAsync to have chosen a provider first, because the field is used
        /// without a null check.
        /// </summary>
        public void ContinueStatusChecking()
        {
            _transferServiceProvider.ContinueStatusChecking();
        }

        /// <summary>
        /// This property and the next forward to the chosen provider, so they have the same
        /// precondition as ContinueStatusChecking.
        /// </summary>
        public bool IsTransactionInProcess { get => _transferServiceProvider.IsTransactionInProcess; }

        public int ScheduleClosingIntervalMs { get => _transferServiceProvider.ScheduleClosingIntervalMs; }

        public Guid LastTransactionGuid { get; private set; }

        public string ProcessedPaymentPageUrl { get; private set; }

        /// <summary>
        /// True only after a Mapping gateway was chosen. It keeps its last value when a later call
        /// declines before the gateway match.
        /// </summary>
        public bool IsVerificationInProcess { get => _IsVerificationInProcess; }

        protected bool _IsVerificationInProcess = false;

    }
}
