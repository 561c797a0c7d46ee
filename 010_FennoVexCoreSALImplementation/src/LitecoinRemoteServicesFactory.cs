/*
 * Maps every remote-service slot to its Litecoin-specific interface, resolved through Mvx.Resolve
 * each time a property is read. The factory keeps no fields, so instance lifetime is left to the
 * container registrations.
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
	public class LitecoinRemoteServicesFactory : IRemoteServicesFactory {
		public IBalanceRemoteService BalanceRemoteService => 
				Mvx.Resolve<ILitecoinBalanceRestService>();

		
		public IFundsSendingRemoteService FundsSendingRemoteService => 
			Mvx.Resolve<ILitecoinsSendingRestService>();


		public IRecentAddressRemoteService RecentAddressRemoteService => 
			Mvx.Resolve<ILitecoinRecentAddressRestService>();


		/// <summary>
		/// Unlike the other slots, system status uses the currency-neutral interface that is common
		/// to all three factories.
		/// </summary>
		public ISystemStatusRemoteService SystemStatusRemoteService => 
			Mvx.Resolve<ISystemStatusRemoteService>(); 


		/// <summary>
		/// The property name ClientFeeProvider differs from the RemoteService pattern used by the
		/// other slots.
		/// </summary>
		public IClientFeeRemoteService ClientFeeProvider =>
			Mvx.Resolve<ILitecoinClientFeeRestService>();
			

		public IReserveRemoteService ReserveRemoteService =>
			Mvx.Resolve<ILitecoinReserveRemoteService>();


		public ITransactionsHistoryRemoteService TransactionsHistoryRemoteService => 
			Mvx.Resolve<ILitecoinTransactionsHistoryRemoteService>();
	}
}
