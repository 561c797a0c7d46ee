namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The amount was refused.
    /// </summary>
    public class IncorrectAmountException : ServerAccessException
    {
        public IncorrectAmountException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
