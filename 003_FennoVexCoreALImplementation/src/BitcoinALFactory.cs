/*
 * Supplies the Bitcoin fee provider, resolved from the MvvmCross container anew on each
 * FeeProvider read.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Implementation.FeeProvider;
using MvvmCross.Platform;

namespace FennoVex.Core.AL.Implementation
{
    public class BitcoinALFactory : IALFactory
    {
        public IFeeProvider FeeProvider { get => Mvx.Resolve<IBitcoinFeeProvider>(); }
    }
}
