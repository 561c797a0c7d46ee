using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Implementation.Sevices.TransactionsHistory
{
    /// <summary>
    /// Transaction-history service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IBitcoinTransactionsHistoryRemoteService : ITransactionsHistoryRemoteService
    {
    }

    /// <summary>
    /// Transaction-history service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface ILitecoinTransactionsHistoryRemoteService : ITransactionsHistoryRemoteService
    {
    }

    /// <summary>
    /// Transaction-history service of one currency, resolved by the currency's services factory.
    /// </summary>
    public interface IRubTransactionsHistoryRemoteService : ITransactionsHistoryRemoteService
    {
    }
}
