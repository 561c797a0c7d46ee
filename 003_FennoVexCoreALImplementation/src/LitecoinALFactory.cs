/*
 * Supplies the Litecoin fee provider, looked up in the MvvmCross container each time FeeProvider
 * is read.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Implementation.FeeProvider;
using MvvmCross.Platform;

namespace FennoVex.Core.AL.Implementation
{
    public class LitecoinALFactory : IALFactory
    {
        public IFeeProvider FeeProvider { get => Mvx.Resolve<ILitecoinFeeProvder>(); }
    }
}
