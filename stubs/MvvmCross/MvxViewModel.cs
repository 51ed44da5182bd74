// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxViewModel and its generic forms).
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public MvxNotifyTask InitializeTask { get; set; }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize() => Task.CompletedTask;

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public virtual void Prepare(TParameter parameter)
        {
        }
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
    }
}
