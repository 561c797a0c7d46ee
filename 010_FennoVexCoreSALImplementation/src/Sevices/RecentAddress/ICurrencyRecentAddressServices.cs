using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.RecentAddress
{
    /// <summary>
    /// Recent-address service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinRecentAddressRestService : IRecentAddressRemoteService
    {
    }

    /// <summary>
    /// Recent-address service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinRecentAddressRestService : IRecentAddressRemoteService
    {
    }

    /// <summary>
    /// Recent-address service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRubRecentAddressRestService : IRecentAddressRemoteService
    {
    }
}
