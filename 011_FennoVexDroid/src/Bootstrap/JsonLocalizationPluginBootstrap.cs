/*
 * Bootstrap action that has MvvmCross setup load the JSON localization plugin.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.JsonLocalization;

namespace FennoVex.Droid.Bootstrap
{
    public class JsonLocalizationPluginBootstrap : MvxPluginBootstrapAction<PluginLoader> { }

}
