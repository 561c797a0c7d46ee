/*
 * Supplies a maximum purchase amount together with the Currency it is given in.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore
{
    public interface IMaxPurchaseAmountProvider
    {
        decimal GetMaxPurchaseAmount();
        Currency GetCurrency();
    }
}
