/*
 * Supplies a fee amount as a decimal through one call.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IFeeValueProvider
    {
        decimal GetFeeValue();
    }
}
