// Stand-in for MvvmCross (MvvmCross.IoC.IMvxIoCProvider).
using System;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton(Type tInterface, Func<object> theConstructor);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        object IoCConstruct(Type type);
    }
}
