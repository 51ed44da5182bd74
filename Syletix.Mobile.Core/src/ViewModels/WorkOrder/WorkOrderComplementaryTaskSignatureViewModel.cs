/*
 * Captures a signature for a work order's complementary task and returns it to the caller as a PNG
 * attachment on that task. Prepare stores the incoming work order and task, and Initialize checks
 * storage permissions and loads the current user. When the task requires staff, FindStaffCommand
 * lets the user pick one. SaveCommand then reads the signature bytes through GetData, attaches
 * them and closes with the updated task. Close dismisses the screen without a result.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{
    public class WorkOrderComplementaryTaskSignatureViewModel : MvxViewModel<WorkOrderComplementaryTaskFeedbackDto, WorkOrderComplementaryTaskDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IStaffService _staffService;
        private readonly IUserService _userService;

        private WorkOrderDto _workOrder;
        private UserDto _user;

        /// <summary>
        /// Set in Prepare, changed in place by SaveCommand, and returned as the navigation result.
        /// </summary>
        public WorkOrderComplementaryTaskDto ComplementaryTask;
        /// <summary>
        /// Delegate that supplies the signature image bytes. It must be assigned before SaveCommand
        /// runs. A null result is treated as an empty signature.
        /// </summary>
        public Func<Task<byte[]>> GetData;

        public StaffDto SelectedStaff { get; set; }
        public bool ShowStaff { get; set; }

        public WorkOrderComplementaryTaskSignatureViewModel(IMvxNavigationService navigationService, IStaffService staffService, IUserService userService)
        {
            _navigationService = navigationService;
            _staffService = staffService;
            _userService = userService;
        }

        public override void Prepare(WorkOrderComplementaryTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            ComplementaryTask = parameter.ComplementaryTask;
            // ShowStaff copies the task's SelectStaff flag, and SaveCommand enforces the same flag
            // when it checks for a selected staff member.
            ShowStaff = ComplementaryTask.SelectStaff;
            RaiseAllPropertiesChanged();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            var writeStatus = await Utils.CheckAndRequestPermissionAsync(new Permissions.StorageWrite());
            var readStatus = await Utils.CheckAndRequestPermissionAsync(new Permissions.StorageRead());
            // The screen closes only when neither permission is granted. If just one is granted,
            // it stays open, but SaveCommand still requires both.
            if (writeStatus != PermissionStatus.Granted && readStatus != PermissionStatus.Granted)
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NoReadWritePermission)
                    .SetDuration(3000)
                    .SetBackgroundColor(Color.Orange));

                await _navigationService.Close(this);

            }
            // The user is loaded here and its UserName is used later to build the attachment name,
            // so Initialize must finish before saving.
            _user = await _userService.Get().ConfigureAwait(false);
        }

        public ICommand FindStaffCommand
        {
            get
            {
                // Each read of this property builds a new command instance.
                return new MvxAsyncCommand(async () =>
                {
                    var options = await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        // Staff records are cast to EntityDto so that the generic entity finder
                        // can list them.
                        var result = (await _staffService.GetAll()).Select(x => (EntityDto)x).ToList();
                        return result;
                    });

                    var selectedEntity = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(options));
                    // Only the last entity returned is kept. SelectedStaff becomes null if the
                    // finder returns nothing or the last item is not a StaffDto.
                    SelectedStaff = selectedEntity?.LastOrDefault() as StaffDto;
                    await RaisePropertyChanged(() => SelectedStaff);
                });

            }
        }

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Both permissions must be granted. Otherwise the command returns silently,
                    // without a toast.
                    if (await Utils.CheckAndRequestPermissionAsync(new Permissions.StorageWrite()) != PermissionStatus.Granted ||
                        await Utils.CheckAndRequestPermissionAsync(new Permissions.StorageRead()) != PermissionStatus.Granted)
                    {
                        return;
                    }

                    if (ComplementaryTask.SelectStaff && SelectedStaff == null)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Staff))
                            .SetDuration(3000)
                            .SetBackgroundColor(Color.Orange));
                        return;
                    }

                    // The signature is requested only after the permission and staff checks pass.
                    var result = await GetData();

                    if (result == null)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(AppResources.EmptySignature)
                            .SetDuration(3000)
                            .SetBackgroundColor(Color.Orange));

                        return;
                    }

                    // Id 0 together with SynchronizationState.New marks the attachment as not yet
                    // stored. Description holds the work order Id as text. With UserName "tech1"
                    // and Number 57, Name becomes "tech1 - {WOAcronym} 57.png". FileSize is the
                    // byte count of the signature.
                    ComplementaryTask.Attachment = new AttachmentDto
                    {
                        Id = 0,
                        Date = DateTime.Now,
                        EntityId = ComplementaryTask.Id,
                        Description = _workOrder.Id.ToString(),
                        Name = $"{_user.UserName} - {AppResources.WOAcronym} {_workOrder.Number}.png",
                        FileType = MimeTypeMap.GetMimeType(".png"),
                        EntityTypeId = -1003,
                        Entity = AppResources.Signature,
                        FileSize = result.Length,
                        Data = result,
                        State = SynchronizationState.New
                    };


                    // Staff is copied even when selection is not required, so it may be null.
                    ComplementaryTask.Staff = SelectedStaff;
                    // The modified task is returned to the screen that opened this view model.
                    await _navigationService.Close(this, ComplementaryTask);
                });

            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // This closes without a result, so the caller receives no updated task.
                    await _navigationService.Close(this);
                });

            }
        }
    }
}
