/*
 * Event arguments wrapping one PNE status response. The response is fixed at construction and
 * exposed only through a getter, so every handler sees the same instance the checker raised.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;

    public class TransferStatusChangedEventArgs : EventArgs
    {
        private readonly TransferStatusResponseDto _transferStatusResponseDto;

        public TransferStatusChangedEventArgs(TransferStatusResponseDto transferStatusResponseDto)
        {
            _transferStatusResponseDto = transferStatusResponseDto;
        }

        public TransferStatusResponseDto TransferStatusResponseDto
        {
            get
            {
                return _transferStatusResponseDto;
            }
        }
    }
}
