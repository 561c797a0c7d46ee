/*
 * Carries out a card transfer through the RalnoTec gate and then polls its status.
 * ExecuteTransferAsync posts the card data with the invoice's access token to the invoice's
 * perform URL. It passes the returned redirect URL to the redirect callback. It then builds a
 * status checker for the invoice's status URL and status token. The checker polls every 4 s for up
 * to 120 s. Completed "success" or "error" statuses go to the approved or declined callback, and
 * polling failures go to the error callback. The latest checker lives in _checker, which
 * StopTransfer, ContinueStatusChecking and IsTransactionInProcess act on.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Transfer
{
	public class TransferServiceRalnoTec : ITransferServiceRalnoTec
	{
		/// <summary>
		/// Polling period in milliseconds, 4000 ms = 4 s between status requests.
		/// </summary>
		const int TransferStatusCheckingIntervalMillis = 4000;
		/// <summary>
		/// 120000 ms = 120 s; also exposed as ScheduleClosingIntervalMs.
		/// </summary>
		const int TransferStatusCheckerLifeTimeMillis = 120000;
		/// <summary>
		/// Holds only the checker of the latest transfer; each ExecuteTransferAsync replaces it.
		/// </summary>
		public ITransferStatusRalnoTecChecker _checker { get; private set; } 
		ISystemService _systemService;
		ITransferGateRalnoTec _transferGate;
		ITransferStatusCheckerRalnoTecFactory _checkerFactory;
		readonly IMapper<ApiShared.CurrencyCode, Currency?> _currencyMapper;
		
		public TransferServiceRalnoTec(ISystemService systemService, ITransferGateRalnoTec transferGate,
							  ITransferStatusCheckerRalnoTecFactory checkerFactory,
							  IMapper<ApiShared.CurrencyCode, Currency?> currencyMapper)
		{
			_systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
			_transferGate = transferGate ?? throw new ArgumentNullException(nameof(transferGate));
			_checkerFactory = checkerFactory;
			_currencyMapper = currencyMapper ?? throw new ArgumentNullException(nameof(currencyMapper));
		}

        /// <summary>
        /// Multiplies by 100 and uses Math.Round's default to-even rounding: 12.345 becomes 1234.5
        /// and rounds to 1234. A result outside int range makes the decimal cast throw
        /// OverflowException.
        /// </summary>
        static int ConvertSumToCentis(decimal sum)
		{
			return (int)Math.Round(sum * 100);
		}

        /// <summary>
        /// The status request carries only the invoice's status token, not its access token.
        /// </summary>
        TransferStatusRalnoTecDto CreateTransferStatusRalnoTecDto(InitiateInvoiceDetails initiateInvoiceDetails)
		{
			return new TransferStatusRalnoTecDto
			{
				Token = initiateInvoiceDetails.TokenStatus
			};
		}

		PerformTransferRalnoTecDto CreateTransferPerformingDto(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails)
		{
			// CardValidTill must contain a slash, since index 1 is read; "MM/YY" splits into month
			// and year strings as written, with no trimming or range check.
			string[] validTillParts = transferModel.CardValidTill.Split('/');
			string month = validTillParts[0];
			string year = validTillParts[1];

			// Only spaces are stripped from the card number; the other fields are sent as entered.
			var card = new CardDataRalnoTec
			{
				Number = transferModel.CardNumber.Replace(" ", ""),
				Month = month,
				Year = year,
				CVV = transferModel.CardSecurityCode,
				Holder = transferModel.CardHolder
			};

			// The perform request uses the invoice's access token, unlike the status request,
			// which uses TokenStatus.
			return new PerformTransferRalnoTecDto
			{
				Token = initiateInvoiceDetails.AccessToken,
				Card = card
			};
		}

		/// <summary>
		/// Stops the checker if it is still polling, then reports the timer's exception through the
		/// error callback; a null callback is skipped.
		/// </summary>
		static EventHandler<TimerErrorEventArgs> CreateTransferStatusErrorHandler(Action<TransferErrorModel> transferErrorCallback, ITransferStatusRalnoTecChecker transferStatusChecker)
		{
			return new EventHandler<TimerErrorEventArgs>((sender, e) =>
			{
				if (transferStatusChecker.IsWorking)
				{
					transferStatusChecker.Stop();
				}

				var transferErrorModel = new TransferErrorModel
				{
					Exception = e.Exception
				};
				transferErrorCallback?.Invoke(transferErrorModel);
			});
		}

		static EventHandler<TransferStatusChangedRalnoTecEventArgs> CreateTransferStatusChangedHandler(Action<RedirectTransferStatusModel> redirectStatusCallback,
																								 Action<ApprovedTransferStatusModel> approvedStatusCallback,
																								 Action<DeclinedTransferStatusModel> declinedStatusCallback,
																								 ITransferStatusRalnoTecChecker transferStatusChecker)
		{
			return new EventHandler<TransferStatusChangedRalnoTecEventArgs>((sender, e) =>
			{
                string transferStatus = e.TransferStatusResponseDto.Status;
				// Statuses that are not yet complete are ignored, and polling continues.
				if (!e.TransferStatusResponseDto.IsCompleted) return;

				// Only the literal statuses "success" and "error" are handled. Another completed
				// status, or a matching status with a null callback, leaves the checker running
				// until its lifetime ends.
				if (transferStatus == "success" && approvedStatusCallback != null)
				{
					if (transferStatusChecker.IsWorking)
					{
						transferStatusChecker.Stop();
					}

					var approvedTransferStatusModel = new ApprovedTransferStatusModel();

					approvedStatusCallback.Invoke(approvedTransferStatusModel);
				}

				if (transferStatus == "error" && declinedStatusCallback != null)
				{
					if (transferStatusChecker.IsWorking)
					{
						transferStatusChecker.Stop();
					}

					var declinedTransferStatusModel = new DeclinedTransferStatusModel();

					// A StateCode that is missing or not numeric yields ErrorCode 0.
					int.TryParse(e.TransferStatusResponseDto.StateCode, out var errorCode);

					declinedTransferStatusModel.ErrorCode = errorCode;
					declinedTransferStatusModel.ErrorMessage = e.TransferStatusResponseDto.StateDescription;

					declinedStatusCallback.Invoke(declinedTransferStatusModel);
				}
			});
		}

		async Task<PerformTransferResponseRalnoTecDto> ExecuteTransferPerformingAsync(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails)
		{ 
			var performTransferUrl = initiateInvoiceDetails.PerformTransferUrl;
			var performTransferDto = CreateTransferPerformingDto(transferModel, initiateInvoiceDetails);
			return await _transferGate.PerformTransferAsync(performTransferUrl, performTransferDto);
		}

		public async Task ExecuteTransferAsync(TransferModel transferModel, InitiateInvoiceDetails initiateInvoiceDetails,
											   Action<RedirectTransferStatusModel> redirectTransferStatusCallback,
											   Action<ApprovedTransferStatusModel> approvedTransferStatusCallback,
											   Action<DeclinedTransferStatusModel> declinedTransferStatusCallback,
											   Action<TransferErrorModel> transferStatusCheckingErrorCallback)
		{
			if (transferModel == null) throw new ArgumentNullException(nameof(transferModel));

			// If the gate call throws, no callback runs and no checker is created.
			var performingResponseDto = await ExecuteTransferPerformingAsync(transferModel, initiateInvoiceDetails);

			// Redirect на платежку
			var redirectStatusModel = new RedirectTransferStatusModel
			{
				RedirectUrl = performingResponseDto.RedirectUrl
			};
			// Invoked directly, so this callback must not be null.
			redirectTransferStatusCallback.Invoke(redirectStatusModel);

			CreateTransferStatusChecking(redirectTransferStatusCallback, approvedTransferStatusCallback,
										 declinedTransferStatusCallback, transferStatusCheckingErrorCallback, initiateInvoiceDetails);
		}

        void CreateTransferStatusChecking(Action<RedirectTransferStatusModel> redirectCallback, Action<ApprovedTransferStatusModel> approvedCallback, 
                                          Action<DeclinedTransferStatusModel> declinedCallback, Action<TransferErrorModel> errorCallback, InitiateInvoiceDetails initiateInvoiceDetails)
		{
			string retrieveTransferStatusUrl = initiateInvoiceDetails.RetreiveTransferStatusUrl;

			var retireveStatusRalnoTecDto = CreateTransferStatusRalnoTecDto(initiateInvoiceDetails);

			if (_checker != null)
			{
				_checker = null;
			}
			// The checker gets the same gate, so status polling goes through the transport used
			// for the transfer.
			_checker = _checkerFactory.Create(retrieveTransferStatusUrl, retireveStatusRalnoTecDto, _transferGate);

			var transferStatusChangedHandler = CreateTransferStatusChangedHandler(redirectCallback, approvedCallback, declinedCallback, _checker);
			var transferStatusErrorHandler = CreateTransferStatusErrorHandler(errorCallback, _checker);

            // Handlers are attached to the new checker only, and each handler closes over that
            // specific checker instance.
            _checker.TransferStatusChanged += transferStatusChangedHandler;
            _checker.ErrorThrown += transferStatusErrorHandler;

			// Interval first, lifetime second: 4000 ms between polls, for up to 120000 ms.
			_checker.Start(TransferStatusCheckingIntervalMillis, TransferStatusCheckerLifeTimeMillis);
		}

		public void StopTransfer()
		{
			if (_checker != null && _checker.IsWorking)
			{
				_checker.Stop();
			}
		}

        /// <summary>
        /// Resumes the latest checker only when it has stopped; it does nothing if no transfer has
        /// started.
        /// </summary>
        public void ContinueStatusChecking()
		{
			if (_checker != null && !_checker.IsWorking)
            {
				_checker.Continue();
            }
		}

		/// <summary>
		/// True only while the latest checker is polling; false before any transfer and after a
		/// stop.
		/// </summary>
		public bool IsTransactionInProcess => _checker != null && _checker.IsWorking;

        /// <summary>
        /// The closing interval is the checker lifetime, 120000 ms.
        /// </summary>
        private const int _scheduleClosingIntervalMs = TransferStatusCheckerLifeTimeMillis;
        public int ScheduleClosingIntervalMs => _scheduleClosingIntervalMs;
    }
}
