/*
 * Builds the home dashboard for the signed-in user and keeps local data synchronized in the
 * background. Initialize loads the user and label configuration first, fills Menu with one icon
 * per option the user may see or authorize, then starts a one-minute timer that calls Synchronize.
 * Each item's Id string is the key that IconSelected switches on to pick a list view model, so the
 * Ids added in Initialize and the cases in the switch must stay paired. UserName, Layout and
 * ProfilePicture read the cached user and return empty values until it has loaded.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.AssetLifeSheet;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
	public class HomeViewModel : MvxViewModel
	{
		private readonly IMvxNavigationService _navigationService;
		private readonly IUserService _userService;
		private readonly ILabelService _labelService;
		private readonly ISynchronizationService _synchronizationService;
		private UserDto _user;
		private LabelConfigurationDto _labels;

		public ObservableCollection<IconItem> Menu { get; set; } = new ObservableCollection<IconItem>();

		/// <summary>
		/// Static, so one timer is shared by every instance; Initialize disposes any earlier one
		/// before creating its own, which keeps repeated home visits from stacking several sync
		/// loops.
		/// </summary>
		private static Timer _syncTimer { get; set; }

		public HomeViewModel(IMvxNavigationService navigationService,
							 IUserService userService,
							 ILabelService labelService,
							 ISynchronizationService synchronizationService)
		{
			_navigationService = navigationService;
			_userService = userService;
			_labelService = labelService;
			_synchronizationService = synchronizationService;
		}

		public override async Task Initialize()
		{
			// Both loads finish before the menu is built because the "RA" and "LP" captions format
			// _labels text into their resource strings. With no user, Menu stays empty and no
			// timer starts.
			_user = await _userService.Get();
			_labels = await _labelService.Get();

			if (_user != null)
			{
				//Cargar los datos en el dashboard:
				if (_user.CanView(OptionMenu.WorkRequest))
				{
					Menu.Add(new IconItem()
					{
						Id = "WR",
						Description = AppResources.WorkRequests,
						DrawableName = "ico_workrequest"
					});
				}

				if (_user.CanView(OptionMenu.WorkOrder))
				{
					Menu.Add(new IconItem()
					{
						Id = "WO",
						Description = AppResources.WorkOrders,
						DrawableName = "ico_workorder"
					});
				}

				if (_user.CanView(OptionMenu.TemplateTPM))
				{
					Menu.Add(new IconItem()
					{
						Id = "TPM",
						Description = AppResources.Checklists,
						DrawableName = "ico_tpm"
					});
				}

				if (_user.CanView(OptionMenu.ProductivityNews))
				{
					Menu.Add(new IconItem()
					{
						Id = "PR",
						Description = AppResources.ProductivityNews,
						DrawableName = "ico_warning"
					});
				}

				// The authorizations entry needs two rights: viewing work requests and authorizing
				// requests.
				if (_user.CanView(OptionMenu.WorkRequest) && _user.CanAuthorizeRequests)
				{
					Menu.Add(new IconItem()
					{
						Id = "AS",
						Description = AppResources.WorkRequestAuthorizations,
						DrawableName = "ico_padlock"
					});
				}

				if (_user.CanAuthorizeVouchers)
				{
					Menu.Add(new IconItem()
					{
						Id = "AC",
						Description = AppResources.VoucherAuthorizations,
						DrawableName = "ico_auth"
					});
				}

				// Added for any loaded user, with no permission check.
				Menu.Add(new IconItem()
				{
					Id = "RA",
					Description = string.Format(AppResources.TaskReminders, _labels.Tasks),
					DrawableName = "ico_calendar"
				});

				if (_user.CanView(OptionMenu.Asset))
				{
					Menu.Add(new IconItem()
					{
						Id = "LP",
						Description = string.Format(AppResources.AssetLifeSheet, _labels.Assets),
						DrawableName = "ico_info"
					});
				}

				if (_syncTimer != null)
					_syncTimer.Dispose();

				// A due time of zero runs the first sync at once, then every minute, on a
				// thread-pool thread rather than the UI thread.
				_syncTimer = new Timer(Synchronize, null, TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(1));
			}

			// Refreshes the bindings for UserName, Layout and ProfilePicture, which depend on
			// _user loaded above.
			await this.RaiseAllPropertiesChanged();
		}

		public void Synchronize(object state = null)
		{
			_synchronizationService.Synchronize(Preferences.Get("firstLogin", false)); //Si es el primer login, hacemos la sincronización completa.
			// Reset only after the call, so every later tick passes false; if the call throws, the
			// stored flag stays as it was.
			Preferences.Set("firstLogin", false);
		}

		/// <summary>
		/// ToTitleCase capitalizes lowercase words, e.g. "juan perez" becomes "Juan Perez"; words
		/// already in capitals stay unchanged.
		/// </summary>
		public string UserName => _user == null ? "" : AppResources.Hello + ", " + System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(_user.Staff.Names);

		/// <summary>
		/// Falls back to the group's description when the user has no layout.
		/// </summary>
		public string Layout => _user == null ? "" : (_user.Layout == null ? _user.Group.Description : _user.Layout.Description);

		/// <summary>
		/// Returns an empty array rather than null when no user is loaded.
		/// </summary>
		public byte[] ProfilePicture => _user == null ? new byte[0] : _user.ProfilePicture;

		/// <summary>
		/// A new command is created each time the property is read.
		/// </summary>
		public ICommand IconSelected => new MvxAsyncCommand<IconItem>(async (IconItem selectedItem) =>
		{
			switch (selectedItem.Id)
			{
				case "WR":
					await _navigationService.Navigate<WorkRequestListViewModel>();
					break;
				case "WO":
					await _navigationService.Navigate<WorkOrder.WorkOrderListViewModel>();
					break;
				case "TPM":
					await _navigationService.Navigate<ChecklistListViewModel>();
					break;
				case "PR":
					await _navigationService.Navigate<ProductivityNewListViewModel>();
					break;
				case "AS":
					await _navigationService.Navigate<WorkRequestAuthorizationListViewModel>();
					break;
				case "RA":
					await _navigationService.Navigate<TaskRemindersListViewModel>();
					break;
				case "AC":
					await _navigationService.Navigate<VoucherListViewModel>();
					break;
				case "LP":
					{
						// Connectivity is checked at tap time; when offline a 3000 ms orange toast
						// is shown and the view stays on the dashboard.
						if (!Utils.HasInternetConnection())
							Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig(AppResources.NoInternetConnectionDetected).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
						else
							await _navigationService.Navigate<AssetLifeSheetViewModel>();

						break;
					}
				// Unknown Ids are ignored.
				default:
					break;
			}
		});
	}
}
