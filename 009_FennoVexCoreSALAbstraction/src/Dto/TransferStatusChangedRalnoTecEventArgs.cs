/*
 * RalnoTec counterpart of TransferStatusChangedEventArgs. It wraps one status response, set in the
 * constructor and only readable afterwards, for the TransferStatusChanged event of
 * ITransferStatusRalnoTecChecker.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;

    public class TransferStatusChangedRalnoTecEventArgs : EventArgs
    {
        private readonly TransferStatusResponseRalnoTecDto _transferStatusResponseDto;

        public TransferStatusChangedRalnoTecEventArgs(TransferStatusResponseRalnoTecDto transferStatusResponseDto)
        {
            _transferStatusResponseDto = transferStatusResponseDto;
        }

        public TransferStatusResponseRalnoTecDto TransferStatusResponseDto
        {
            get
            {
                return _transferStatusResponseDto;
            }
        }
    }
}
