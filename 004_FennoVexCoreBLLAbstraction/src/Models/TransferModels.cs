using System;
using System.Collections.Generic;
using FennoVex.ApiShared.DTO;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    /// <summary>
    /// Transfer error model
    /// </summary>
    public class TransferErrorModel
    {
        /// <summary>
        /// Exception that was thrown during transfer
        /// </summary>
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Explicit values keep the numbers stable if members are reordered or added.
    /// </summary>
    public enum TransferErrorSource
    {
        PaynetEasy = 0,
        RalnoTec = 1,
        FennoVex = 2,
        PaynetEasyError = PaynetEasy,
        FennoVexError = FennoVex,
        Xpay = FennoVex,
        Acquirer = FennoVex,
    }

    /// <summary>
    /// Transfer model.
    /// </summary>
    public class TransferModel
    {
        /// <summary>
        /// Transfer order card number.
        /// </summary>
        public String CardNumber { get; set; }
        /// <summary>
        /// Transfer order card valid time.
        /// </summary>
        public String CardValidTill { get; set; }
        /// <summary>
        /// Transfer order card holder full name.
        /// </summary>
        public String CardHolder { get; set; }
        /// <summary>
        /// Transfer order sum.
        /// </summary>
        public decimal Sum { get; set; }
        /// <summary>
        /// Transfer order currency.
        /// </summary>
        public Currency Currency { get; set; }
        /// <summary>
        /// Transfer order sum in crypto currency.
        /// </summary>
        public decimal SumCrypto { get; set; }
        /// <summary>
        /// Transfer order currency in crypto currency.
        /// </summary>
        public Currency CurrencyCrypto { get; set; }
        /// <summary>
        /// Security code printed on a card back.
        /// </summary>
        public String CardSecurityCode { get; set; }
        /// <summary>
        /// Token to confirm the rate is up to date
        /// </summary>
        public String RateRecencyToken { get; set; }
        /// <summary>
        /// Fee info object
        /// </summary>
        public ClientFeeToken FeeToken { get; set; }
    }

    /// <summary>
    /// Transfer session.
    /// </summary>
    public class TransferSession
    {
        /// <summary>
        /// CardId and Errors arrive together; callers should check Errors before using CardId.
        /// </summary>
        public String CardId { get; set; }
        public IEnumerable<String> Errors { get; set; }
    }

    /// <summary>
    /// No explicit values are set, so inserting a member shifts the numbers of those after it.
    /// </summary>
    public enum FennoVexTransferErrors
    {
        /// <summary>
        /// Account is not fully verified and cannot send money by card yet.
        /// </summary>
        VerificationIsNotComplitedErrorCode,
        EmptyPaymentGateway,
        EmptyCurrencies,
        TokenTooEarly,
    }
}
