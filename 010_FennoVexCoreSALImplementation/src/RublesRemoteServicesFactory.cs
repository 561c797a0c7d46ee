/*
 * Resolves the Rubles implementation of each remote service from the MvvmCross container on every
 * property read and caches nothing. The interface names mostly use the Rub prefix, but sending
 * uses IRublesSendingRestService.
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
	public class RublesRemoteServicesFactory : IRemoteServicesFactory {
		public IBalanceRemoteService BalanceRemoteService => 
				Mvx.Resolve<IRubBalanceRestService>();

		
		public IFundsSendingRemoteService FundsSendingRemoteService => 
			Mvx.Resolve<IRublesSendingRestService>();


		public IRecentAddressRemoteService RecentAddressRemoteService => 
			Mvx.Resolve<IRubRecentAddressRestService>();


		/// <summary>
		/// System status is not currency-specific; the Bitcoin and Litecoin factories resolve the
		/// same interface.
		/// </summary>
		public ISystemStatusRemoteService SystemStatusRemoteService => 
			Mvx.Resolve<ISystemStatusRemoteService>(); 


		/// <summary>
		/// The client-fee slot is exposed as ClientFeeProvider, unlike the naming of the other
		/// slots.
		/// </summary>
		public IClientFeeRemoteService ClientFeeProvider =>
			Mvx.Resolve<IRubClientFeeRestService>();
			

		public IReserveRemoteService ReserveRemoteService =>
			Mvx.Resolve<IRubReserveRemoteService>();


		public ITransactionsHistoryRemoteService TransactionsHistoryRemoteService => 
			Mvx.Resolve<IRubTransactionsHistoryRemoteService>();
	}
}
