/*
 * PNE transfer states. The last three names are aliases that share the values of APPROVED,
 * DECLINED and REDIRECT_REQUEST.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public enum TransferStatusPNE
    {
        NONE,
        PROCESSING,
        REDIRECT_REQUEST,
        APPROVED,
        DECLINED,
        Approved = APPROVED,
        Declined = DECLINED,
        Redirect = REDIRECT_REQUEST
    }
}
