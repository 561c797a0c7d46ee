/*
 * Supplies a minimum amount as a decimal through one call.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IMinValueProvider
    {
        decimal GetMinPurchaseAmount();
    }
}
