/*
 * Supplies an upper value limit as a decimal through one call.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IMaxValueProvider
    {
        decimal GetMaxValue();
    }
}
