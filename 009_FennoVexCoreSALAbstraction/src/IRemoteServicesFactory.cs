/*
 * Bundles seven remote service contracts behind one object. Code holding a factory from
 * IRemoteServicesFactoryProvider reaches balance, funds sending, recent addresses, system status,
 * client fees, reserve and transaction history together.
 */
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.SAL.Abstraction
{
    public interface IRemoteServicesFactory
    {
        IBalanceRemoteService BalanceRemoteService { get; }

        IFundsSendingRemoteService FundsSendingRemoteService { get; }

        IRecentAddressRemoteService RecentAddressRemoteService { get; }

        ISystemStatusRemoteService SystemStatusRemoteService { get; }

        IClientFeeRemoteService ClientFeeProvider { get; }

        IReserveRemoteService ReserveRemoteService { get; }

        ITransactionsHistoryRemoteService TransactionsHistoryRemoteService { get; }
    }
}
