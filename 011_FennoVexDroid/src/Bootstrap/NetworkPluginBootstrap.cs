/*
 * Bootstrap action that has MvvmCross setup load the Network plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Network;

namespace FennoVex.Droid.Bootstrap
{
    public class NetworkPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
