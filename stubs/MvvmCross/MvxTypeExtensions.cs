// Stand-in for MvvmCross (MvvmCross.IoC.MvxTypeExtensions): the CreatableTypes() registration chain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
            => types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        /// <summary>
        /// One instance per implementation type, shared by all its interfaces, built on first resolve.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            var ioc = Mvx.IoCProvider;
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                object instance = null;
                var gate = new object();
                Func<object> build = () =>
                {
                    lock (gate)
                        return instance ??= ioc.IoCConstruct(implementationType);
                };
                foreach (var serviceType in pair.ServiceTypes)
                    ioc.RegisterSingleton(serviceType, build);
            }
        }
    }
}
