/*
 * Fills each slot of IRemoteServicesFactory with a Bitcoin-specific service interface taken from
 * the MvvmCross container. Every property calls Mvx.Resolve on each read and keeps nothing, so
 * whether callers share one instance depends on how that interface was registered.
 */
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Implementation.Sevices.Balance;
using FennoVex.Core.SAL.Implementation.Sevices.ClientFee;
using FennoVex.Core.SAL.Implementation.Sevices.FundsSending;
using FennoVex.Core.SAL.Implementation.Sevices.RecentAddress;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.SAL.Implementation.Sevices.TransactionsHistory;
using MvvmCross.Platform;

namespace FennoVex.Core.SAL.Implementation {
	public class BitcoinRemoteServicesFactory : IRemoteServicesFactory {
		public IBalanceRemoteService BalanceRemoteService => 
				Mvx.Resolve<IBitcoinBalanceRestService>();

		
		public IFundsSendingRemoteService FundsSendingRemoteService => 
			Mvx.Resolve<IBitcoinsSendingRestService>();


		public IRecentAddressRemoteService RecentAddressRemoteService => 
			Mvx.Resolve<IBitcoinRecentAddressRestService>();


		/// <summary>
		/// This is the shared system-status interface that the Litecoin and Rubles factories also
		/// resolve; it is not a Bitcoin variant.
		/// </summary>
		public ISystemStatusRemoteService SystemStatusRemoteService => 
			Mvx.Resolve<ISystemStatusRemoteService>(); 


		/// <summary>
		/// The client-fee slot is named ClientFeeProvider instead of following the service-type
		/// naming of the other slots.
		/// </summary>
		public IClientFeeRemoteService ClientFeeProvider =>
			Mvx.Resolve<IBitcoinClientFeeRestService>();
			

		public IReserveRemoteService ReserveRemoteService =>
			Mvx.Resolve<IBitcoinReserveRemoteService>();


		public ITransactionsHistoryRemoteService TransactionsHistoryRemoteService => 
			Mvx.Resolve<IBitcoinTransactionsHistoryRemoteService>();
	}
}
