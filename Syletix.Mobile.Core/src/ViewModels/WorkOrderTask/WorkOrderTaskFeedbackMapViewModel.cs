/*
 * Backs the map step of task feedback. MvvmCross calls Prepare first with the work order and its
 * tasks, then Initialize loads the current user to work out CanEdit. UpdateLocation passes the
 * same task list on to the location-update screen once location permission is granted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using SyleBex.Support;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackMapViewModel : BaseViewModel<WorkOrderTaskFeedbackDto>
    {
        #region "Fields"
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        #endregion "Fields"

        #region "Public Properties"
        public IList<WorkOrderTaskDto> WorkOrderTasks;
        private WorkOrderDto _workOrder;
        public bool Initialized { get; set; }
        public bool CanEdit { get; set; }
        private UserDto _user { get; set; }
        #endregion "Public Properties"

        #region "Constructors"
        public WorkOrderTaskFeedbackMapViewModel(IMvxNavigationService navigationService, IUserService userService)
        {
            _navigationService = navigationService;
            _userService = userService;
        }
        #endregion "Constructors"

        #region "Methods"

        /// <summary>
        /// Keeps the task list so that UpdateLocation can forward it, then refreshes every binding
        /// at once.
        /// </summary>
        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            WorkOrderTasks = parameter.Tasks;
            RaiseAllPropertiesChanged();
        }

        public override async Task Initialize()
        {
            // ConfigureAwait(false) lets the code after the await run off the UI thread, and
            // CanEdit and Initialized are set there without a change notification being raised.
            var task = _userService.Get().ConfigureAwait(false);
            _user = await task;
            // Edit rights come from the user's permission on the asset menu option, not from the
            // tasks.
            CanEdit = _user.CanEdit(OptionMenu.Asset);
            Initialized = true;
        }
        #endregion "Methods"

        #region "commands"
        /// <summary>
        /// Each read of this property builds a new command. The permission prompt appears only if
        /// location access is not already granted; on any other status nothing happens and no
        /// message is shown.
        /// </summary>
        public IMvxAsyncCommand UpdateLocation
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var result = await (new Permissions.LocationWhenInUse()).CheckAndRequestPermissionAsync();
                    if (result == PermissionStatus.Granted)
                        await _navigationService.Navigate<WorkOrderTaskFeedbackUpdateLocationViewModel,IList<WorkOrderTaskDto>>(WorkOrderTasks);
                });
            }
        }



        #endregion "commands"
    }
}
