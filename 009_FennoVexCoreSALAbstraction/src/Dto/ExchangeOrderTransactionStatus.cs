/*
 * Three outcome states an exchange order transaction can report.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public enum ExchangeOrderTransactionStatus
    {
        Success,
        Error,
        InProgress
    }
}
