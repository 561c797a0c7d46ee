// Stands in for MvvmCross 5's convention-registration helpers (MvvmCross.Platform.IoC.MvxTypeExtensions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform.IoC
{
    /// <summary>
    /// Convention registration: <c>assembly.CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton()</c>.
    /// </summary>
    public static class MvxTypeExtensions
    {
        /// <summary>The assembly's non-abstract, non-generic types that have a public constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            return assembly.DefinedTypes
                .Where(t => !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters)
                .Where(t => t.DeclaredConstructors.Any(c => c.IsPublic && !c.IsStatic))
                .Select(t => t.AsType());
        }

        /// <summary>The types whose name ends with <paramref name="endingWith"/>.</summary>
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        /// <summary>Pairs each type with all the interfaces it implements.</summary>
        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>
        /// Registers each implementation type under each of its interfaces; one instance per type,
        /// shared by its interfaces, is constructed on the first resolve.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var container = MvxSimpleIoCContainer.Instance;
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var gate = new object();
                object instance = null;
                Func<object> shared = () =>
                {
                    lock (gate)
                    {
                        return instance ?? (instance = container.IocConstruct(implementationType));
                    }
                };

                foreach (var serviceType in pair.ServiceTypes)
                {
                    container.RegisterLazySingleton(serviceType, shared);
                }
            }
        }
    }

    /// <summary>An implementation type with the service types it is registered under.</summary>
    public class ServiceTypeAndImplementationTypePair
    {
        /// <summary>Pairs <paramref name="implementationType"/> with <paramref name="serviceTypes"/>.</summary>
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        /// <summary>The interfaces to register under.</summary>
        public List<Type> ServiceTypes { get; }

        /// <summary>The type to construct.</summary>
        public Type ImplementationType { get; }
    }
}
