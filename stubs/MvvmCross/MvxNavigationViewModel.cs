// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxNavigationViewModel and MvxNavigationViewModel<TParameter>).
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNavigationViewModel : MvxViewModel
    {
        protected MvxNavigationViewModel(ILoggerFactory loggerFactory, IMvxNavigationService navigationService)
        {
            LoggerFactory = loggerFactory;
            NavigationService = navigationService;
        }

        protected virtual ILoggerFactory LoggerFactory { get; }

        protected virtual IMvxNavigationService NavigationService { get; }
    }

    public abstract class MvxNavigationViewModel<TParameter> : MvxNavigationViewModel, IMvxViewModel<TParameter>
    {
        protected MvxNavigationViewModel(ILoggerFactory loggerFactory, IMvxNavigationService navigationService)
            : base(loggerFactory, navigationService)
        {
        }

        public virtual void Prepare(TParameter parameter)
        {
        }
    }
}
