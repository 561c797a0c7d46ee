using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.ClientFee
{
    /// <summary>
    /// Fee tokens for an operation type in a given currency.
    /// </summary>
    public interface IBaseClientFeeRestService
    {
        Task<ClientFeeToken> GetInboundFeeToken(PurchaseTypes type, CurrencyCode currency);

        Task<ClientFeeToken> GetOutboundFeeToken(TransferTypes type, CurrencyCode currency);
    }

    /// <summary>
    /// Fee-token service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinClientFeeRestService : IClientFeeRemoteService
    {
    }

    /// <summary>
    /// Fee-token service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinClientFeeRestService : IClientFeeRemoteService
    {
    }

    /// <summary>
    /// Fee-token service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRubClientFeeRestService : IClientFeeRemoteService
    {
    }
}
