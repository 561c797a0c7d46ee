/*
 * Wraps one remote services factory provider in a single object that the constructor fills and a
 * settable property exposes.
 */
using FennoVex.Core.SAL.Abstraction;

namespace FennoVex.Core.MvvmCore
{
    public sealed class AddFundsConstructorParameters
    {
        public AddFundsConstructorParameters(IRemoteServicesFactoryProvider remoteServicesFactoryProvider)
        {
            RemoteServicesFactoryProvider = remoteServicesFactoryProvider;
        }

        public IRemoteServicesFactoryProvider RemoteServicesFactoryProvider { get; set; }
    }
}
