/*
 * Shows the synchronization state of each item from ISynchronizationService and lets the user
 * force a sync or switch between online and offline mode, which is stored as the "connectionMode"
 * preference. The constructor subscribes to SyncMessage, and successful messages reload Items; the
 * subscription is dropped in ViewDestroy when the view is finishing. Prepare reads the saved mode
 * and starts a synchronization, and the list is reloaded each time the view appears. Going offline
 * first runs a forced synchronization, and the IsBusy flag set by that sync blocks further toggles
 * while it runs.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class SynchronizationViewModel : MvxViewModel
    {
        #region Fields

        private readonly IMvxNavigationService _navigationService;
        private readonly ISynchronizationService _synchronizationService;
        private readonly IUserService _userService;
        /// <summary>
        /// Held so ViewDestroy can unsubscribe the same handler that the constructor registered.
        /// </summary>
        private readonly MvxSubscriptionToken _token;
        private readonly IMvxMessenger _messenger;

        #endregion

        #region Properties

        public ObservableCollection<SynchronizationListItem> Items { get; set; } = new ObservableCollection<SynchronizationListItem>();

        #endregion

        #region Constructors

        public SynchronizationViewModel(IMvxNavigationService navigationService, ISynchronizationService synchronizationService,
                                        IUserService userService, IMvxMessenger messenger)
        {
            _navigationService = navigationService;
            _synchronizationService = synchronizationService;
            _userService = userService;
            _messenger = messenger;
            _token = _messenger.Subscribe<SyncMessage>(OnSyncMessage);
        }

        #endregion

        #region Methods

        public override void Prepare()
        {
            // A missing preference counts as "online"; any stored value other than "online" makes
            // OnlineMode false.
            OnlineMode = (Preferences.Get("connectionMode", null) ?? "online") == "online";
            Synchronize();
        }

        public void Synchronize(object state = null)
        {
            // The "firstLogin" preference, false when absent, is passed along and then reset to
            // false. Only the first call after it was set to true passes true.
            _synchronizationService.Synchronize(Preferences.Get("firstLogin", false));
            Preferences.Set("firstLogin", false);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            LoadSynchronizationStateList.Execute();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // When viewFinishing is false the subscription stays, so later SyncMessage deliveries
            // still reach OnSyncMessage.
            if (viewFinishing)
            {
                _messenger.Unsubscribe<SyncMessage>(_token);
            }
        }

        private void OnSyncMessage(SyncMessage message)
        {
            // Failed synchronizations leave the current list untouched.
            if (message.Successfully)
            {
                LoadSynchronizationStateList.Execute();
            }
        }

        #endregion

        #region Commands

        public bool IsBusy { get; set; }

        public IMvxAsyncCommand ForceSynchronizationCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    IsBusy = true;
                    await _synchronizationService.Synchronize(true).ConfigureAwait(false);
                    IsBusy = false;
                    // Only the reset to false is announced. The true value set before the sync is
                    // still seen by the toggle's check, which reads the property directly.
                    await RaisePropertyChanged(() => IsBusy);
                });
            }
        }

        public IMvxAsyncCommand LoadSynchronizationStateList
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    IList<SynchronizationListItem> data = await _synchronizationService.GetList();
                    // A null result becomes an empty list. The collection is replaced rather than
                    // changed in place, so the explicit Items notification below is what refreshes
                    // bound views.
                    Items = new ObservableCollection<SynchronizationListItem>(data ?? new List<SynchronizationListItem>());
                    await RaisePropertyChanged(() => Items);
                });
            }
        }

        public string ButtonImage
        {
            get
            {
                // Depends only on OnlineMode, so the toggle raises it right after OnlineMode.
                return !OnlineMode ? "airplane-mode-off.png" : "airplane-mode-on.png";
            }
        }

        public bool OnlineMode { get; set; }

        public IMvxAsyncCommand ToggleAirplaneMode
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Ignores taps while a forced synchronization from ForceSynchronizationCommand
                    // is running.
                    if (IsBusy) return;

                    if (OnlineMode)
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(AppResources.GoToOfflineMode, AppResources.OfflineMode, AppResources.Yes, AppResources.No))
                        {
                            // Because the sync runs before "offline" is saved, the mode switches
                            // only after the sync call has completed.
                            await ForceSynchronizationCommand.ExecuteAsync();
                            Preferences.Set("connectionMode", "offline");
                            OnlineMode = false;
                        }
                    }
                    else
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(AppResources.GoToOnlineMode, AppResources.OnlineMode, AppResources.Yes, AppResources.No))
                        {
                            Preferences.Set("connectionMode", "online");
                            OnlineMode = true;
                        }
                    }
                    // Both notifications are raised even when the user declines and the values are
                    // unchanged.
                    await RaisePropertyChanged(() => OnlineMode);
                    await RaisePropertyChanged(() => ButtonImage);
                });
            }
        }

        public IMvxAsyncCommand<SynchronizationListItem> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<SynchronizationListItem>(async (item) =>
                {
                    // Rows without error text do nothing when selected.
                    if (!string.IsNullOrEmpty(item.Errors))
                    {
                        await UserDialogs.Instance.AlertAsync(new AlertConfig
                        {
                            Message = item.Errors,
                            Title = "Error"
                        });
                    }
                });
            }
        }
        #endregion
    }
}
