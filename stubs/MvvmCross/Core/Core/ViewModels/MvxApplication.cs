// Stands in for MvvmCross 5's application types (MvvmCross.Core.ViewModels: IMvxApplication,
// MvxApplication, IMvxAppStart).
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>The app object a platform setup creates and initializes.</summary>
    public interface IMvxApplication
    {
        /// <summary>Fills the IoC container and registers the app start.</summary>
        void Initialize();
    }

    /// <summary>Shows the first screen.</summary>
    public interface IMvxAppStart
    {
        /// <summary>Starts the app; <paramref name="hint"/> comes from the platform (e.g. a launch argument).</summary>
        void Start(object hint = null);
    }

    /// <summary>Base of the app object.</summary>
    public class MvxApplication : IMvxApplication
    {
        /// <inheritdoc />
        public virtual void Initialize()
        {
        }

        /// <summary>The creatable types of the app's own assembly.</summary>
        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().GetTypeInfo().Assembly.CreatableTypes();
        }

        /// <summary>Registers <paramref name="appStart"/> as the <see cref="IMvxAppStart"/> the platform runs.</summary>
        protected void RegisterAppStart(IMvxAppStart appStart)
        {
            Mvx.RegisterSingleton(appStart);
        }
    }
}
