/*
 * Bootstrap action that has MvvmCross setup load the Json plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Json;

namespace FennoVex.Droid.Bootstrap
{
    public class JsonPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
