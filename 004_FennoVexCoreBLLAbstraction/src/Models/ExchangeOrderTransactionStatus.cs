/*
 * States an exchange order transaction can report; Completed is an alias with Finished's value, 3.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public enum ExchangeOrderTransactionStatus
    {
        Success, Error, InProgress, Finished, Completed = Finished
    }
}
