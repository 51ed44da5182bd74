// Stand-in for MvvmCross (MvvmCross.IoC.IMvxIoCProvider).
using System;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        void RegisterType<TInterface, TToConstruct>() where TInterface : class where TToConstruct : class, TInterface;
        void RegisterType(Type tInterface, Type tToConstruct);
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void RegisterSingleton(Type tInterface, Func<object> theConstructor);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }
}
