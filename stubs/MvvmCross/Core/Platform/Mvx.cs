// Stands in for MvvmCross 5's static Mvx facade (MvvmCross.Platform.Mvx): IoC and trace.
using System;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    /// <summary>
    /// Static access to the current <see cref="MvxSimpleIoCContainer"/> and to the trace.
    /// </summary>
    public static class Mvx
    {
        private static MvxSimpleIoCContainer Ioc => MvxSimpleIoCContainer.Instance;

        /// <summary>Registers <typeparamref name="TType"/>: every resolve constructs a new one.</summary>
        public static void RegisterType<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            Ioc.RegisterType(typeof(TInterface), typeof(TType));
        }

        /// <summary>Registers an existing object as the singleton for <typeparamref name="TInterface"/>.</summary>
        public static void RegisterSingleton<TInterface>(TInterface theObject)
            where TInterface : class
        {
            Ioc.RegisterSingleton(typeof(TInterface), theObject);
        }

        /// <summary>Registers a singleton that <paramref name="theConstructor"/> builds on first resolve.</summary>
        public static void RegisterSingleton<TInterface>(Func<TInterface> theConstructor)
            where TInterface : class
        {
            Ioc.RegisterLazySingleton(typeof(TInterface), () => theConstructor());
        }

        /// <summary>Registers a singleton of <typeparamref name="TType"/> constructed on first resolve.</summary>
        public static void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            var container = Ioc;
            container.RegisterLazySingleton(typeof(TInterface), () => container.IocConstruct(typeof(TType)));
        }

        /// <summary>Constructs <typeparamref name="TType"/> now and registers it as the singleton.</summary>
        public static void ConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            Ioc.RegisterSingleton(typeof(TInterface), Ioc.IocConstruct(typeof(TType)));
        }

        /// <summary>Resolves <typeparamref name="T"/>; throws MvxIoCResolveException when it can't.</summary>
        public static T Resolve<T>()
            where T : class
        {
            return (T)Ioc.Resolve(typeof(T));
        }

        /// <summary>Same as <see cref="Resolve{T}"/>: every registration here can be fetched this way.</summary>
        public static T GetSingleton<T>()
            where T : class
        {
            return Resolve<T>();
        }

        /// <summary>Whether <typeparamref name="T"/> is registered or can be constructed.</summary>
        public static bool CanResolve<T>()
            where T : class
        {
            return Ioc.CanResolve(typeof(T));
        }

        /// <summary>Resolves <typeparamref name="T"/> when it can be resolved.</summary>
        public static bool TryResolve<T>(out T resolved)
            where T : class
        {
            resolved = Ioc.CanResolve(typeof(T)) ? (T)Ioc.Resolve(typeof(T)) : null;
            return resolved != null;
        }

        /// <summary>Constructs <typeparamref name="T"/>, injecting its constructor's parameters.</summary>
        public static T IocConstruct<T>()
            where T : class
        {
            return (T)Ioc.IocConstruct(typeof(T));
        }

        /// <summary>Constructs <paramref name="type"/>, injecting its constructor's parameters.</summary>
        public static object IocConstruct(Type type)
        {
            return Ioc.IocConstruct(type);
        }

        /// <summary>Writes a diagnostic trace line.</summary>
        public static void Trace(string format, params object[] args)
        {
            MvxTrace.Trace(format, args);
        }

        /// <summary>Writes a warning trace line.</summary>
        public static void Warning(string format, params object[] args)
        {
            MvxTrace.Warning(format, args);
        }
    }
}
