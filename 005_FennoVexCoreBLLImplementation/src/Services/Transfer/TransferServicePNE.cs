/*
 * Carries out a card transfer for the PNE gateway once the front service has obtained invoice
 * details. ExecuteTransferAsync builds the perform request from the card data and invoice tokens
 * and posts it to the invoice's perform URL. It then waits one checking interval, creates a status
 * checker from the factory and starts it. After that, results arrive through event handlers that
 * stop the checker and pass a model to the matching callback, or stop it and report an exception.
 * The current checker is kept in _checker, which StopTransfer, ContinueStatusChecking and
 * IsTransactionInProcess read.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.Core.BLL.Abstraction.Timers;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.ApiShared;
using FennoVex.Core.Common;

namespace FennoVex.Core.BLL.Implementation.Services.Transfer
{
    ///<inheritdoc/>
    public class TransferServicePNE : ITransferServicePNE, ITransferServiceProvider
    {
        /// <summary>
        /// Used twice: as the pause between performing the transfer and the first status check, and
        /// as the checker's polling interval.
        /// </summary>
        private const int TransferStatusCheckingIntervalMillis = 4000;

        /// <summary>
        /// Lifetime passed to the checker's Start; 120000 ms is two minutes.
        /// </summary>
        private const int TransferStatusCheckerLifeTimeMillis = 120000;

        private ITransferGatePNE _transferGate;

        private ISystemService _systemService;

        private ITransferStatusCheckerPNEFactory _checkerFactory;

        private readonly IMapper<CurrencyCode, Currency?> _currencyMapper;
        /// <summary>
        /// Only exposed through ScheduleClosingIntervalMs; no timing in this class uses it.
        /// </summary>
        private const int _scheduleClosingIntervalMs = 30000;

        /// <summary>
        /// Replaced on each ExecuteTransferAsync and null before the first one, so the members that
        /// read it check for null first.
        /// </summary>
        public ITransferStatusPNEChecker _checker { get; private set; } = default;

        public TransferServicePNE(ISystemService systemService,
                               ITransferGatePNE transferGate,
                               ITransferStatusCheckerPNEFactory checkerFactory,
                               IMapper<CurrencyCode, Currency?> currencyMapper)
        {
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _transferGate = transferGate ?? throw new ArgumentNullException(nameof(transferGate));
            _checkerFactory = checkerFactory ?? throw new ArgumentNullException(nameof(checkerFactory));
            _currencyMapper = currencyMapper ?? throw new ArgumentNullException(nameof(currencyMapper));
        }

        /// <summary>
        /// Converts to minor units with decimal Math.Round, which rounds halves to even. For
        /// example, 10.005 gives 1000.5 and becomes 1000, while 10.015 gives 1001.5 and becomes
        /// 1002. The explicit int cast throws OverflowException for results outside int range.
        /// </summary>
        private static int ConvertSumToCentis(decimal sum)
        {
            return (int)Math.Round(sum * 100);
        }

        private CardHolder InitCardHolder(string cardHolder)
        {
            // Splits on single spaces only. "A" sets both names to "A", "A B" gives "A" and "B",
            // and "A B C" keeps "A" as first name and the rest, "B C", as last name. An empty
            // string gives one empty part, so both names are empty. Repeated spaces add empty
            // parts and send the input to the last branch.
            String[] CardHolderParts = cardHolder.Split(' ');
            CardHolder resultCardHolder = new CardHolder();

            if (CardHolderParts.Length == 1)
            {
                resultCardHolder.FirstName = CardHolderParts[0];
                resultCardHolder.LastName = CardHolderParts[0];
            }

            if (CardHolderParts.Length == 2)
            {
                resultCardHolder.FirstName = CardHolderParts[0];
                resultCardHolder.LastName = CardHolderParts[1];
            }

            if (CardHolderParts.Length > 2)
            {
                String cardHolderFirstName = CardHolderParts[0];
                String cardHolderLastName = cardHolder.Remove(0, cardHolderFirstName.Length + 1);
                resultCardHolder.FirstName = cardHolderFirstName;
                resultCardHolder.LastName = cardHolderLastName;
            }

            return resultCardHolder;
        }

        private PerformTransferPneDto CreateTransferPerformingDto(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails)
        {
            // Session tokens come from the invoice. The device id is read once and used both as
            // the device serial number and as the order purpose.
            Session session = new Session()
                                {
                                    AccessToken = initiateInvoiceDetails.AccessToken,
                                    Nonce = initiateInvoiceDetails.Nonce,
                                    Signature = initiateInvoiceDetails.Signature
                                };

            string deviceId = _systemService.GetDeviceId();

            Device device = new Device() { SerialNumber = deviceId };

            Consumer consumer = new Consumer() { Device = device };

            Order order = new Order() { Purpose = deviceId };

            // The amount is sent as a string of minor units, so Sum 12.34 becomes "1234". The
            // currency is sent as its ToString text.
            Transaction transaction = new Transaction()
            {
                AmountCentis = ConvertSumToCentis(transferModel.Sum).ToString(),
                Currency = transferModel.Currency.ToString()
            };

            // The destination is always a card reference built from the invoice's ClientCardId.
            FundsCardWrapper destinationOfFunds = new FundsCardWrapper()
            {
                Reference = new CardReference()
                {
                    ClientCardId = initiateInvoiceDetails.ClientCardId
                }
            };

            // Expects text with a slash: "07/27" gives month "07" and year "27". Without a slash,
            // reading the second part throws IndexOutOfRangeException.
            var cardValidTillParts = transferModel.CardValidTill.Split('/');

            CardExpiry cardExpity = new CardExpiry()
            {
                Month = cardValidTillParts[0],
                Year = cardValidTillParts[1]
            };

            CardHolder cardHolder = InitCardHolder(transferModel.CardHolder);

            CardData cardDataOfSource = new CardData()
            {
                Number = transferModel.CardNumber.Replace(" ", String.Empty),
                SecurityCode = transferModel.CardSecurityCode,
                Expiry = cardExpity,
                Holder = cardHolder
            };

            FundsCardWrapper sourceOfFunds = new FundsCardWrapper();

            // With a stored source card id, the source is sent as a reference plus the security
            // code and no card data. Otherwise the full card data is sent. SourceData below
            // carries the full card data in both cases.
            if (initiateInvoiceDetails.SourceClientCardId != null)
            {
                sourceOfFunds.Card = null;

                sourceOfFunds.Reference = new CardReference()
                {
                    ClientCardId = initiateInvoiceDetails.SourceClientCardId,
                    SecurityCode = cardDataOfSource.SecurityCode
                };
            }
            else
            {
                sourceOfFunds.Card = cardDataOfSource;
            }

            return new PerformTransferPneDto()
            {
                Consumer = consumer,
                Order = order,
                Session = session,
                Transaction = transaction,
                DestinationOfFunds = destinationOfFunds,
                SourceOfFunds = sourceOfFunds,
                SourceData = cardDataOfSource
            };
        }

        /// <summary>
        /// Takes the endpoint URL from the invoice details and posts the built request there
        /// through the PNE gate.
        /// </summary>
        private async Task<PerformTransferResponseDto> ExecuteTransferPerformingAsync(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails)
        {
            string performTransferEndpointUrl = initiateInvoiceDetails.PerformTransferUrl;
            PerformTransferPneDto performingDto = CreateTransferPerformingDto(transferModel, initiateInvoiceDetails);

            return await _transferGate.PerformTransferAsync(performTransferEndpointUrl, performingDto);
        }

        /// <summary>
        /// A status request pairs the invoice's access token with the session token from the
        /// perform response. Checking can therefore start only after a perform response exists, and
        /// a response without Session throws here.
        /// </summary>
        private static TransferStatusDto CreateTransferStatusCheckingDto(InitiateInvoiceDetails initiateInvoiceDetails, PerformTransferResponseDto performResponseDto)
        {
            return new TransferStatusDto()
            {
                Session = new Session()
                {
                    AccessToken = initiateInvoiceDetails.AccessToken,
                    Token = performResponseDto.Session.Token
                }
            };
        }
        /// <summary>
        /// Completes once the checker has started, not when the transfer ends. It awaits the
        /// perform call, pauses 4000 ms and starts polling, and all outcomes come later through the
        /// callbacks. Only transferModel is null-checked; initiateInvoiceDetails is used directly.
        /// </summary>
        public async Task ExecuteTransferAsync(TransferModel transferModel,
                                               InitiateInvoiceDetails initiateInvoiceDetails,
                                               Action<RedirectTransferStatusModel> redirectTransferStatusCallback,
                                               Action<ApprovedTransferStatusModel> approvedTransferStatusCallback,
                                               Action<DeclinedTransferStatusModel> declinedTransferStatusCallback,
                                               Action<TransferErrorModel> transferStatusCheckingErrorCallback)
        {
            if (transferModel == null)
            {
                throw new ArgumentNullException(nameof(transferModel));
            }

            PerformTransferResponseDto responsePerfomingDto = await ExecuteTransferPerformingAsync(transferModel, initiateInvoiceDetails);

            await Task.Delay(TransferStatusCheckingIntervalMillis);

            ExecuteTransferStatusChecking(redirectTransferStatusCallback, approvedTransferStatusCallback, declinedTransferStatusCallback, transferStatusCheckingErrorCallback, initiateInvoiceDetails, responsePerfomingDto);
        }

        private void ExecuteTransferStatusChecking(Action<RedirectTransferStatusModel> redirectCallback,
                                                   Action<ApprovedTransferStatusModel> approvedCallback,
                                                   Action<DeclinedTransferStatusModel> declinedCallback,
                                                   Action<TransferErrorModel> errorCallback,
                                                   InitiateInvoiceDetails initiateInvoiceDetails,
                                                   PerformTransferResponseDto responseTransferPerfomingDto)
        {
            string checkingEndpointUrl = initiateInvoiceDetails.TransferStatusUrl;
            TransferStatusDto transferStatusRequestDto = CreateTransferStatusCheckingDto(initiateInvoiceDetails, responseTransferPerfomingDto);

            if (_checker != null)
            {
                _checker = null;
            }

            // Each handler captures this exact checker, so its Stop calls act on the checker
            // created here even if _checker is replaced later.
            _checker = _checkerFactory.Create(checkingEndpointUrl, transferStatusRequestDto, _transferGate);
            EventHandler<TransferStatusChangedEventArgs> transferStatusChangedHandler = CreateTransferStatusChangedHandler(redirectCallback, approvedCallback, declinedCallback, _checker);
            EventHandler<TimerErrorEventArgs> transferStatusErrorHandler = CreateTransferStatusErrorHandler(errorCallback, _checker);

            _checker.TransferStatusChanged += transferStatusChangedHandler;
            _checker.ErrorThrown += transferStatusErrorHandler;

            // Starts polling with the 4000 ms interval and the 120000 ms lifetime.
            _checker.Start(TransferStatusCheckingIntervalMillis, TransferStatusCheckerLifeTimeMillis);
        }

        private static EventHandler<TimerErrorEventArgs> CreateTransferStatusErrorHandler(Action<TransferErrorModel> transferErrorCallback, ITransferStatusPNEChecker transferStatusChecker)
        {
            // On any checker error it stops a working checker first, then reports the exception
            // through the callback if one was given.
            EventHandler<TimerErrorEventArgs> errorHandler = (object sender, TimerErrorEventArgs e) =>
            {
                
                    if (transferStatusChecker.IsWorking)
                    {
                        transferStatusChecker.Stop();
                    }

                    TransferErrorModel transferErrorModelModel = new TransferErrorModel
                    {
                        Exception = e.Exception
                    };
                    transferErrorCallback?.Invoke(transferErrorModelModel);
              
            };

            return errorHandler;
        }

        private static EventHandler<TransferStatusChangedEventArgs> CreateTransferStatusChangedHandler(Action<RedirectTransferStatusModel> redirectStatusCallback,
                                                                                                       Action<ApprovedTransferStatusModel> approvedStatusCallback,
                                                                                                       Action<DeclinedTransferStatusModel> declinedStatusCallback,
                                                                                                       ITransferStatusPNEChecker transferStatusChecker)
        {
            // Acts only on Approved, Declined and Redirect; other states leave the checker
            // running. The checker is stopped only when the callback for that state is non-null,
            // so with a null callback polling goes on past that state.
            EventHandler<TransferStatusChangedEventArgs> changedHandler = (object sender, TransferStatusChangedEventArgs e) =>
            {
                
                TransferStatusPNE newTransferState = e.TransferStatusResponseDto.State;
               
                    if (newTransferState == TransferStatusPNE.Approved && approvedStatusCallback != null)
                    {
                        if (transferStatusChecker.IsWorking)
                        {
                            transferStatusChecker.Stop();
                        }

                        ApprovedTransferStatusModel approvedModel = new ApprovedTransferStatusModel();

                        approvedStatusCallback.Invoke(approvedModel);
                    }

                    if (newTransferState == TransferStatusPNE.Declined && declinedStatusCallback != null)
                    {
                        if (transferStatusChecker.IsWorking)
                        {
                            transferStatusChecker.Stop();
                        }

                        DeclinedTransferStatusModel declinedModel = new DeclinedTransferStatusModel();

                        // A decline passes the gateway's error code and message through unchanged.
                        declinedModel.ErrorCode = e.TransferStatusResponseDto.ErrorCode;
                        declinedModel.ErrorMessage = e.TransferStatusResponseDto.ErrorMessage;
                        declinedModel.ErrorSource = TransferErrorSource.PaynetEasyError;

                        declinedStatusCallback.Invoke(declinedModel);
                    }

                    if (newTransferState == TransferStatusPNE.Redirect && redirectStatusCallback != null)
                    {
                        if (transferStatusChecker.IsWorking)
                        {
                            transferStatusChecker.Stop();
                        }

                        // A redirect stops polling and hands over the URL. ContinueStatusChecking
                        // can restart the same checker afterwards, because it only continues a
                        // checker that is not working.
                        RedirectTransferStatusModel redirectModel = new RedirectTransferStatusModel() { RedirectUrl = e.TransferStatusResponseDto.RedirectUrl };
                        redirectStatusCallback.Invoke(redirectModel);
                    }
                
            };

            return changedHandler;
        }

        /// <summary>
        /// Does nothing before the first transfer or when the checker has already stopped.
        /// </summary>
        public void StopTransfer()
        {
            if (_checker != null)
            {
                if (_checker.IsWorking)
                {
                    _checker.Stop();
                }
            }
        }

        /// <summary>
        /// Continues the existing checker only when it is not working, so a call during polling
        /// does nothing. It never creates a new checker.
        /// </summary>
        public void ContinueStatusChecking()
        {
            if(_checker != null)
            {
                if (!_checker.IsWorking)
                {
                  _checker.Continue();
                }
            }
        }

        /// <summary>
        /// This returns false before the first transfer has created a checker.
        /// </summary>
        public bool IsTransactionInProcess { get => _checker?.IsWorking ?? false; }

        public int ScheduleClosingIntervalMs { get => _scheduleClosingIntervalMs; }
    }
}
