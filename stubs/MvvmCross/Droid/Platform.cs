// Stands in for MvvmCross 5's Android platform: MvvmCross.Droid.Platform (the setup base and the
// saved-state converter), MvvmCross.Platform.Droid(.Platform) and the app-compat setup helper.
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Platform
{
    /// <summary>The app's setup derives from this; nothing here runs the overrides.</summary>
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
        }

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new List<Assembly>();
        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new List<Assembly>();
        protected abstract IMvxApplication CreateApp();
        protected virtual IMvxTrace CreateDebugTrace() => default;
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => default;
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }
        protected virtual void InitializeLastChance() { }
    }

    public interface IMvxSavedStateConverter
    {
        IMvxBundle Read(Bundle bundle);
    }
}

namespace MvvmCross.Platform.Droid
{
    public interface IMvxAndroidGlobals
    {
        Context ApplicationContext { get; }
    }
}

namespace MvvmCross.Platform.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public static class MvxAppCompatSetupHelper
    {
        /// <summary>
        /// Registers nothing in this stub, whereas MvvmCross adds target bindings for the
        /// app-compat widgets to the registry.
        /// </summary>
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }
    }
}
