/*
 * Static shortcut that resolves the IMvxMessenger from the Mvx container each time Messenger is
 * read.
 */
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;

namespace FennoVex.Core.MvvmCore.Services
{
    public static class ServiceLocator
    {
        public static IMvxMessenger Messenger => Mvx.Resolve<IMvxMessenger>();
    }
}
