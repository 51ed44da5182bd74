// Stand-in for MvvmCross (MvvmCross.Navigation.MvxNavigationService): builds view models through IoC and hands them to the presenter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxIoCProvider _ioc;
        private readonly IMvxViewPresenter _presenter;
        // Pending results of the view models shown with Navigate<TViewModel, TParameter, TResult>.
        private readonly ConcurrentDictionary<IMvxViewModel, TaskCompletionSource<object>> _results =
            new ConcurrentDictionary<IMvxViewModel, TaskCompletionSource<object>>((IEqualityComparer<IMvxViewModel>)ReferenceEqualityComparer.Instance);

        public MvxNavigationService(IMvxIoCProvider ioc, IMvxViewPresenter presenter)
        {
            _ioc = ioc;
            _presenter = presenter;
        }

        public virtual Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel => Navigate(typeof(TViewModel));

        public virtual Task<bool> Navigate(Type viewModelType)
        {
            var viewModel = (IMvxViewModel)_ioc.IoCConstruct(viewModelType);
            viewModel.Prepare();
            return Show(viewModel);
        }

        public virtual Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)_ioc.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            return Show(viewModel);
        }

        public virtual async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (TViewModel)_ioc.IoCConstruct(typeof(TViewModel));
            var closed = new TaskCompletionSource<object>();
            _results[viewModel] = closed;
            viewModel.Prepare();
            viewModel.Prepare(param);
            await Show(viewModel);
            return await closed.Task is TResult result ? result : default;
        }

        public virtual async Task<bool> Close(IMvxViewModel viewModel)
        {
            var closed = await _presenter.Close(viewModel);
            if (_results.TryRemove(viewModel, out var pending))
                pending.TrySetResult(null);
            return closed;
        }

        /// <summary>
        /// The result is handed back before the view closes, so the caller takes it before the
        /// view underneath shows again.
        /// </summary>
        public virtual Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            if (_results.TryRemove(viewModel, out var pending))
                pending.TrySetResult(result);
            return _presenter.Close(viewModel);
        }

        /// <summary>
        /// Initialize runs alongside the view, as in MvvmCross: it is started here and kept in
        /// InitializeTask, then the view model is shown.
        /// </summary>
        protected virtual Task<bool> Show(IMvxViewModel viewModel)
        {
            viewModel.InitializeTask = MvxNotifyTask.Create(viewModel.Initialize);
            return _presenter.Show(viewModel);
        }
    }
}
