/*
 * Wraps a payment gateway's error body and uses its Message as the exception message.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;

namespace FennoVex.Core.SAL.Implementation.Exceptions
{
    /// <summary>
    /// A payment gateway answered with an error body.
    /// </summary>
    public class TransferErrorResponseException : RemoteSyncException
    {
        /// <summary>
        /// A null dto is accepted: the message and TransferErrorDto both become null, and no
        /// correlation id is set.
        /// </summary>
        public TransferErrorResponseException(TransferErrorResponseDto transferErrorDto)
            : base(transferErrorDto?.Message)
        {
            TransferErrorDto = transferErrorDto;
        }

        public TransferErrorResponseDto TransferErrorDto { get; }
    }
}
