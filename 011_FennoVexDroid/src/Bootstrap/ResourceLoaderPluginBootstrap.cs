/*
 * Bootstrap action that has MvvmCross setup load the ResourceLoader plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.ResourceLoader;

namespace FennoVex.Droid.Bootstrap
{
    public class ResourceLoaderPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
