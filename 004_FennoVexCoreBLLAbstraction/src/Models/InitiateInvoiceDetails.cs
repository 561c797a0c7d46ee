namespace FennoVex.Core.BLL.Abstraction.Models
{
    using System;

    /// <summary>
    /// Represents details of the invoice
    /// </summary>
    public class InitiateInvoiceDetails
    {
        /// <summary>
        /// Payment gateway name.
        /// </summary>
        public string PaymentGateway { get; set; }

        /// <summary>
        /// Access token.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Token status.
        /// </summary>
        public string TokenStatus { get; set; }

        /// <summary>
        /// Nonce value.
        /// </summary>
        public string Nonce { get; set; }

        /// <summary>
        /// Url to invoke to perform a transfer by current payment method.
        /// </summary>
        public string PerformTransferUrl { get; set; }

        /// <summary>
        /// Url for verification transfer status check.
        /// </summary>
        public string TransferStatusUrl { get; set; }

        /// <summary>
        /// Response authenticity digest.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Url for requesting transfer status by long polling
        /// </summary>
        public string RetreiveTransferStatusUrl { get; set; }

        /// <summary>
        /// Client card id
        /// </summary>
        public string ClientCardId { get; set; }

        /// <summary>
        /// TX key of the transfer
        /// </summary>
        public string TxKey { get; set; }

        /// <summary>
        /// Source client card id
        /// </summary>
        public string SourceClientCardId { get; set; }

        /// <summary>
        /// Url of particular payment system where user should be redirected
        /// </summary>
        public String ProcessedPaymentPageUrl { get; set; }

        /// <summary>
        /// Total transfer processing time as reported by server
        /// </summary>
        public TimeSpan Delay { get; set; }
    }
}
