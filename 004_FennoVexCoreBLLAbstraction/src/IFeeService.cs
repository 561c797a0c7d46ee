using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;

namespace FennoVex.Core.BLL.Abstraction
{
    /// <summary>
    /// Outbound and inbound fees take different type enums: TransferTypes versus PurchaseTypes.
    /// </summary>
    public interface IFeeService
    {
        /// <summary>
        /// Get fee for the performed operation of type outbound.
        /// </summary>
        Task<FeeModel> GetOutboundFeeAsync(TransferTypes type, Currency currentCurrency);

        /// <summary>
        /// Get fee for the performed operation of type inbound.
        /// </summary>
        Task<FeeModel> GetInboundFeeAsync(PurchaseTypes type, Currency currentCurrency);
    }
}
