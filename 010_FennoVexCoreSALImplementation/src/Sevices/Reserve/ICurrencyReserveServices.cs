using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.Reserve
{
    /// <summary>
    /// Reserve service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinReserveRemoteService : IReserveRemoteService
    {
    }

    /// <summary>
    /// Reserve service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinReserveRemoteService : IReserveRemoteService
    {
    }

    /// <summary>
    /// Reserve service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRubReserveRemoteService : IReserveRemoteService
    {
    }
}
