// Stand-in for MvvmCross (MvvmCross.IoC.MvxIoCContainer): builds registered types through their constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public MvxIoCContainer()
        {
            RegisterSingleton<IMvxIoCProvider>(this);
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => Register(typeof(TInterface), () => theObject);

        /// <summary>
        /// Built on first resolve; a constructor that throws is tried again on the next resolve.
        /// </summary>
        public virtual void RegisterSingleton(Type tInterface, Func<object> theConstructor)
        {
            object instance = null;
            var gate = new object();
            Register(tInterface, () =>
            {
                lock (gate)
                    return instance ??= theConstructor();
            });
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have
        /// a default value).
        /// </summary>
        public virtual object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToList();
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                {
                    var arguments = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                    return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
                }
            }

            var missing = constructors.Count == 0
                ? "no public constructor"
                : "missing " + string.Join(", ", constructors[0].GetParameters().Where(p => !CanResolve(p.ParameterType)).Select(p => p.ParameterType.FullName));
            throw new InvalidOperationException($"Cannot construct {type.FullName}: {missing}");
        }

        private bool CanResolve(Type type)
        {
            lock (_resolvers)
                return _resolvers.ContainsKey(type);
        }

        private object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_resolvers)
            {
                if (!_resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException($"No registration for {type.FullName}");
            }
            return resolver();
        }

        private void Register(Type type, Func<object> resolver)
        {
            lock (_resolvers)
                _resolvers[type] = resolver;
        }
    }
}
