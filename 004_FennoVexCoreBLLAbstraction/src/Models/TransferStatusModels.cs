/*
 * Models for transfer status results: a redirect URL, an empty approved marker, and a decline that
 * holds the error source, a numeric code, a message and a delay.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class RedirectTransferStatusModel
    {
        public String RedirectUrl { get; set; }
    }

    public class ApprovedTransferStatusModel
    {

    }

    public class DeclinedTransferStatusModel
    {
        public TransferErrorSource ErrorSource { get; set; }
        public Int32 ErrorCode { get; set; }
        public String ErrorMessage { get; set; }
        public TimeSpan Delay { get; set; }
    }
}
