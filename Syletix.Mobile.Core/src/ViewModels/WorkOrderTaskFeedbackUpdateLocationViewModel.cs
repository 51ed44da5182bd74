/*
 * Asks, for a batch of work order tasks, whether to update their asset location and their layout,
 * and writes the answers into each task in place. Prepare stores the tasks and builds two Yes/No
 * radio lists, each defaulting to Yes. Initialize loads the label configuration and the user, and
 * builds the layout prompt from the configured layout label. FindLayout picks a layout on another
 * screen. SaveCommand reads the device position once if a location update was chosen, then sets
 * flags, layout and coordinates on every task. It closes without a result, so the caller sees the
 * changes only through the shared task objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.Common;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkOrderTaskFeedbackUpdateLocationViewModel : BaseViewModel<IList<WorkOrderTaskDto>>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly ILabelService _labelService;
        private readonly IUserService _userService;
        private IList<WorkOrderTaskDto> _tasks { get; set; }
        public string UpdateLayoutLabel { get; set; }
        public RadioButtonItem AssetLocationState { get; set; }
        public RadioButtonItem AssetLayoutState { get; set; }
        public IList<RadioButtonItem> AssetLocationStates { get; set; } = new List<RadioButtonItem>();
        public IList<RadioButtonItem> AssetLayoutStates { get; set; } = new List<RadioButtonItem>();
        public LayoutDto SelectedLayout { get; set; }
        private UserDto _user;

        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        public WorkOrderTaskFeedbackUpdateLocationViewModel(IMvxNavigationService navigationService, ILabelService labelService, IUserService userService)
        {
            _navigationService = navigationService;
            _labelService = labelService;
            _userService = userService;
        }

        public override void Prepare(IList<WorkOrderTaskDto> parameter)
        {
            // The list is kept by reference, so SaveCommand changes the caller's task objects
            // directly.
            _tasks = parameter;
            AssetLocationStates.Add(new RadioButtonItem
            {
                Caption = AppResources.Yes,
                Value = "YES"
            });
            AssetLocationStates.Add(new RadioButtonItem
            {
                Caption = AppResources.No,
                Value = "NO"
            });
            
            AssetLayoutStates.Add(new RadioButtonItem
            {
                Caption = AppResources.Yes,
                Value = "YES"
            });
            AssetLayoutStates.Add(new RadioButtonItem
            {
                Caption = AppResources.No,
                Value = "NO"
            });
            // Both questions start on "YES", the first item of each list.
            AssetLocationState = AssetLocationStates[0];
            AssetLayoutState = AssetLayoutStates[0];
            this.RaiseAllPropertiesChanged();
        }

        public override async Task Initialize()
        {
            // After ConfigureAwait(false), the rest of Initialize, including the property-change
            // raises, may continue on a different thread from the one it started on.
            var labels = await this._labelService.Get().ConfigureAwait(false);

            this.Labels = labels;
            var user = await this._userService.Get().ConfigureAwait(false);
            // SaveCommand reads _user.SystemOptions, so saving relies on this assignment having
            // happened.
            _user = user;
            // Places the configured layout label into the localized prompt's placeholder.
            UpdateLayoutLabel = string.Format(AppResources.UpdateLayout, Labels.Layout);
            await this.RaisePropertyChanged(() => Labels);
            await this.RaisePropertyChanged(() => UpdateLayoutLabel);
        }
        public IMvxAsyncCommand FindLayout => new MvxAsyncCommand(async () =>
        {
            // An empty CategoryDto is passed; if the layout screen returns null, as on cancel, the
            // previous SelectedLayout is kept.
            var layout = await _navigationService.Navigate<LayoutViewModel, CategoryDto, LayoutDto>(new CategoryDto());
            if (layout != null)
            {
                SelectedLayout = layout;
                await this.RaisePropertyChanged(() => SelectedLayout);
            }
        });
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Choices are told apart by the "YES"/"NO" Value strings, not by their localized
            // captions.
            bool updateLocation = AssetLocationState.Value == "YES";
            bool updateLayout = AssetLayoutState.Value == "YES";
            decimal? latitude = null;
            decimal? longitude = null;
            // The device position is read only when the user asked for a location update; a null
            // location leaves the coordinates null.
            if (updateLocation)
            {
                // The position is read once, before the loop, so every task that takes it gets the
                // same coordinates. A null location leaves both values null.
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                latitude = (decimal?)location?.Latitude;
                longitude = (decimal?)location?.Longitude;
            }
          
            foreach (var task in _tasks)
            {
                task.UpdateLocation = updateLocation;
                task.UpdateLayout = updateLayout;
                // Assigned even when the layout update is "NO", and it is null if no layout was
                // picked.
                task.Layout = SelectedLayout;
                // When the user has no enabled option with this id and the location update is
                // "NO", the task's own coordinates are copied in and written back, so a task at
                // (10.5, -3.2) keeps (10.5, -3.2). When that option is enabled and the answer is
                // "NO", latitude and longitude stay null, and every task gets null coordinates.
                if (_user.SystemOptions.FirstOrDefault((x) => x.Id == SystemParameter.HacerObligatorioModificarGeolocalizacionActivo && x.Enabled) == null &&
                    !updateLocation)
                {
                    latitude = task.Latitude;
                    longitude = task.Longitude;
                }
                // Because latitude and longitude live outside the loop, the "YES" case gives all
                // tasks the single device reading.
                task.Latitude = latitude;
                task.Longitude = longitude;

            }
            
            // Closes with no result; the edits are already on the task objects the caller passed
            // in.
            await _navigationService.Close(this);
        });

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });
    }
}
