/*
 * Checks a card number against a bank and supplies a default card holder string.
 */
namespace FennoVex.Core.BLL.Abstraction.Services.BankCards
{
    public interface IBankCardService
    {
        bool CheckBelongingToBank(string cardNumber);
        string GetCardHolderDefaultValue();
    }
}
