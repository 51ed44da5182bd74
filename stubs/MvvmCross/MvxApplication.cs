// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxApplication): the app's registrations and its start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        /// <summary>
        /// Registers the app's types with Mvx.IoCProvider and its app start (IMvxAppStart).
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The concrete classes of the app's assembly (the assembly of the derived class) that have a
        /// public constructor.
        /// </summary>
        protected virtual IEnumerable<Type> CreatableTypes()
            => GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructors().Length > 0);

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(this);
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }
    }
}
