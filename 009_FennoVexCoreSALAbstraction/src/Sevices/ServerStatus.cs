/*
 * Server health states. NoError aliases OK, so both have the value zero and compare equal.
 */
namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public enum ServerStatus
    {
        OK,
        RateDeviationExceeded,
        ReserveExceeded,
        OutboundQueueOverloaded,
        CoreApiUnavailable,
        BitcoinReserveActionRequired,
        LitecoinReserveActionRequired,
        NoError = OK
    }
}
