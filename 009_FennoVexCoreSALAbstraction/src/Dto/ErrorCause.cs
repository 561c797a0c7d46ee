/*
 * Error reasons that TransferErrorResponseDto reads from its cause field when an error object
 * comes back.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public enum ErrorCause
    {
        FILTERED,
        INVALID_REQUEST,
        INTERNAL_ERROR,
        PROCESSING_FAILED,
        ORDER_NOT_FOUND,
        INVALID_CONFIGURATION
    }
}
