// Stands in for MvvmCross 5's IoC container (MvvmCross.Platform.IoC.MvxSimpleIoCContainer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Platform.IoC
{
    /// <summary>
    /// The container behind <see cref="Mvx"/>. The last registration for a type wins. An
    /// unregistered concrete class is constructed on resolve. Constructor injection picks the
    /// public constructor with the most parameters that can all be resolved (optional ones may
    /// stay unresolved); on a tie, the one declared first.
    /// </summary>
    public class MvxSimpleIoCContainer
    {
        private static MvxSimpleIoCContainer _instance;

        [ThreadStatic]
        private static HashSet<Type> _constructing;

        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        /// <summary>The current container; created on first use.</summary>
        public static MvxSimpleIoCContainer Instance =>
            LazyInitializer.EnsureInitialized(ref _instance, () => new MvxSimpleIoCContainer());

        /// <summary>Replaces the current container with an empty one (a fresh start for a host or test).</summary>
        public static MvxSimpleIoCContainer Initialize()
        {
            var container = new MvxSimpleIoCContainer();
            Volatile.Write(ref _instance, container);
            return container;
        }

        /// <summary>Every resolve of <paramref name="serviceType"/> constructs a new <paramref name="implementationType"/>.</summary>
        public void RegisterType(Type serviceType, Type implementationType)
        {
            SetResolver(serviceType, () => IocConstruct(implementationType));
        }

        /// <summary>Every resolve of <paramref name="serviceType"/> returns <paramref name="instance"/>.</summary>
        public void RegisterSingleton(Type serviceType, object instance)
        {
            SetResolver(serviceType, () => instance);
        }

        /// <summary>The first resolve of <paramref name="serviceType"/> calls <paramref name="creator"/>; later ones reuse its result.</summary>
        public void RegisterLazySingleton(Type serviceType, Func<object> creator)
        {
            var gate = new object();
            object value = null;
            SetResolver(serviceType, () =>
            {
                lock (gate)
                {
                    return value ?? (value = creator());
                }
            });
        }

        /// <summary>Resolves <paramref name="type"/>; throws <see cref="MvxIoCResolveException"/> when it can't.</summary>
        public object Resolve(Type type)
        {
            var resolver = GetResolver(type);
            if (resolver != null)
            {
                return resolver();
            }

            if (IsConstructable(type))
            {
                return IocConstruct(type);
            }

            throw new MvxIoCResolveException("Failed to resolve type {0}", type.FullName);
        }

        /// <summary>Whether <paramref name="type"/> is registered or can be constructed.</summary>
        public bool CanResolve(Type type)
        {
            return CanResolve(type, new HashSet<Type>());
        }

        /// <summary>Constructs <paramref name="type"/>, resolving its constructor's parameters.</summary>
        public object IocConstruct(Type type)
        {
            var constructing = _constructing ?? (_constructing = new HashSet<Type>());
            if (!constructing.Add(type))
            {
                throw new MvxIoCResolveException("Circular dependency while constructing {0}", type.FullName);
            }

            try
            {
                var constructor = FindConstructor(type, new HashSet<Type> { type });
                if (constructor == null)
                {
                    throw new MvxIoCResolveException(
                        "Failed to find a public constructor of {0} whose parameters can all be resolved", type.FullName);
                }

                var arguments = constructor.GetParameters().Select(ResolveParameter).ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException exception)
                {
                    throw new MvxIoCResolveException(exception.InnerException, "Failed to construct {0}", type.FullName);
                }
            }
            finally
            {
                constructing.Remove(type);
            }
        }

        private void SetResolver(Type serviceType, Func<object> resolver)
        {
            lock (_lock)
            {
                _resolvers[serviceType] = resolver;
            }
        }

        private Func<object> GetResolver(Type type)
        {
            lock (_lock)
            {
                _resolvers.TryGetValue(type, out var resolver);
                return resolver;
            }
        }

        private object ResolveParameter(ParameterInfo parameter)
        {
            if (parameter.IsOptional && !CanResolve(parameter.ParameterType))
            {
                return parameter.HasDefaultValue ? parameter.DefaultValue : null;
            }

            return Resolve(parameter.ParameterType);
        }

        private bool CanResolve(Type type, HashSet<Type> visiting)
        {
            if (GetResolver(type) != null)
            {
                return true;
            }

            if (!IsConstructable(type) || !visiting.Add(type))
            {
                return false;
            }

            try
            {
                return FindConstructor(type, visiting) != null;
            }
            finally
            {
                visiting.Remove(type);
            }
        }

        private ConstructorInfo FindConstructor(Type type, HashSet<Type> visiting)
        {
            return type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional || CanResolve(p.ParameterType, visiting)));
        }

        private static bool IsConstructable(Type type)
        {
            return type.IsClass
                && !type.IsAbstract
                && !type.IsArray
                && !type.ContainsGenericParameters
                && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }
    }
}
