using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.Balance
{
    /// <summary>
    /// Balance service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinBalanceRestService : IBalanceRemoteService
    {
    }

    /// <summary>
    /// Balance service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinBalanceRestService : IBalanceRemoteService
    {
    }

    /// <summary>
    /// Balance service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRubBalanceRestService : IBalanceRemoteService
    {
    }
}
