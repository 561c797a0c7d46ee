/*
 * String constants for three transfer status values: new, success and error.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public static class TransferStatusRalnoTec
    {
        public const string New = "new";
        public const string Success = "success";
        public const string Error = "error";
    }
}
