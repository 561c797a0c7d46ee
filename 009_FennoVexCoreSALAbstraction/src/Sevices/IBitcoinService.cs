/*
 * Submits a FundsPurchase through AddFunds; the task returns no value.
 */
using FennoVex.ApiShared.DTO;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IBitcoinService
    {
        Task AddFunds(FundsPurchase data);
    }
}
