// Stands in for MvvmCross 5's plugin bootstrap (MvvmCross.Platform.Plugins).
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform.Plugins
{
    /// <summary>A plugin's loader: registers the plugin's services in the IoC container.</summary>
    public interface IMvxPluginLoader
    {
        /// <summary>Registers the plugin's services.</summary>
        void EnsureLoaded();
    }

    /// <summary>
    /// The app's per-plugin bootstrap class derives from this; running it loads the plugin, as
    /// a platform setup does for every bootstrap class in the app assembly.
    /// </summary>
    public class MvxPluginBootstrapAction<TPlugin> : IMvxBootstrapAction
        where TPlugin : IMvxPluginLoader, new()
    {
        /// <summary>Loads the plugin.</summary>
        public virtual void Run()
        {
            new TPlugin().EnsureLoaded();
        }
    }
}
