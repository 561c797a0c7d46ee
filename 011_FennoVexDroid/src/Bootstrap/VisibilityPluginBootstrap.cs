/*
 * Bootstrap action that has MvvmCross setup load the Visibility plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Visibility;

namespace FennoVex.Droid.Bootstrap
{
    public class VisibilityPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
