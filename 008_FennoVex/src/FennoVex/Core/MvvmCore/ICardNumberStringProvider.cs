/*
 * Supplies a card number as a string through one call.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface ICardNumberStringProvider
    {
        string GetCardNumber();
    }
}
