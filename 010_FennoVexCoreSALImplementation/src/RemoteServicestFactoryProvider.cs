/*
 * Returns the remote-services factory for a currency code, building the Bitcoin, Litecoin or
 * Rubles factory the first time it is asked for and reusing it on later calls. Any other code
 * throws ArgumentException.
 */
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction;
using System;

namespace FennoVex.Core.SAL.Implementation {
	public class RemoteServicestFactoryProvider : IRemoteServicesFactoryProvider {
		private IRemoteServicesFactory _bitcoinFactory;
		private IRemoteServicesFactory _litecoinFactory;
		private IRemoteServicesFactory _rublesFactory;

		public IRemoteServicesFactory Provide(CurrencyCode currentCurrency) {
			switch (currentCurrency) {
				case CurrencyCode.Bitcoin:
					return GetBitcoinFactory();

				case CurrencyCode.Litecoin:
					return GetLitecoinFactory();

				case CurrencyCode.Rubles:
					return GetRublesFactory();

				// nameof is passed as the message argument, so the exception text is only the
				// parameter name.
				default: throw new ArgumentException(nameof(currentCurrency));
			}
		}

		#region Methods
		private IRemoteServicesFactory GetBitcoinFactory() {
			// The factories keep no state of their own, so one instance per currency can serve
			// every caller.
			if (_bitcoinFactory == null) {
				_bitcoinFactory = new BitcoinRemoteServicesFactory();
			}

			return _bitcoinFactory;
		}

		private IRemoteServicesFactory GetLitecoinFactory() {
			if (_litecoinFactory == null) {
				_litecoinFactory = new LitecoinRemoteServicesFactory();
			}

			return _litecoinFactory;
		}

		private IRemoteServicesFactory GetRublesFactory() {
			if (_rublesFactory == null) {
				_rublesFactory = new RublesRemoteServicesFactory();
			}

			return _rublesFactory;
		}
		#endregion
	}
}
