/*
 * Bootstrap action that has MvvmCross setup load the PictureChooser plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.PictureChooser;

namespace FennoVex.Droid.Bootstrap
{
    public class PictureChooserPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }
}
