/*
 * Bootstrap action that has MvvmCross setup load the Messenger plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Droid.Bootstrap
{
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
