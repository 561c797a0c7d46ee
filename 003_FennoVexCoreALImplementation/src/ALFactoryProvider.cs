/*
 * Hands out the per-currency factory: Provide returns the Bitcoin factory for Currency.BTC and the
 * Litecoin factory for every other value. Each factory is created on first request and kept in a
 * field, so later calls get the same instance.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Implementation
{
	/// <summary>
	/// AL factory provider.
	/// </summary>
    public class ALFactoryProvider : IALFactoryProvider
    {
        private IALFactory _bitcoinFactory;
        private IALFactory _litecoinFactory;

        private IALFactory GetBitcoinFactory()
        {
            if (_bitcoinFactory == null)
                _bitcoinFactory = new BitcoinALFactory();
            return _bitcoinFactory;
        }

        private IALFactory GetLitecoinFactory()
        {
            if (_litecoinFactory == null)
                _litecoinFactory = new LitecoinALFactory();
            return _litecoinFactory;
        }

        public IALFactory Provide(Currency currentCurrency)
        {
            if (currentCurrency == Currency.BTC)
                return GetBitcoinFactory();
            return GetLitecoinFactory();
        }
    }

}
