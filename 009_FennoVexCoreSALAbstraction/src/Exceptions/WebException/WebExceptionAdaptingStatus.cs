/*
 * Statuses an adapter can report; Default is first, so it is the enum's zero value.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions.WebException
{
    public enum WebExceptionAdaptingStatus
    {
        Default,
        TrustFailure,
    }
}
