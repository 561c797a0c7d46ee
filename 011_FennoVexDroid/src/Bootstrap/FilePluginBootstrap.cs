/*
 * Bootstrap action that has MvvmCross setup load the File plugin through its PluginLoader.
 */
using MvvmCross.Platform.Plugins;

namespace FennoVex.Droid.Bootstrap
{
    public class FilePluginBootstrap : MvxPluginBootstrapAction<MvvmCross.Plugins.File.PluginLoader> { }
}
