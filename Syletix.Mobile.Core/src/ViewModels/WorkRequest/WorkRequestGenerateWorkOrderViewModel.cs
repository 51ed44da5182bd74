/*
 * Collects the options for generating work orders from a batch of selected work requests and
 * returns them as a GenerateWorkOrderDto. Prepare keeps only the request ids. Initialize loads the
 * current user to preset the group and the internal/external choice. The Find commands each fetch
 * a list, open EntityFinderViewModel, and keep the first entity it returns. SaveCommand sends the
 * assembled DTO to the work request service and then closes the view with that same DTO as the
 * result.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Syletix.Mobile.Core.ViewModels.WorkRequest
{
    public class WorkRequestGenerateWorkOrderViewModel : BaseViewModel<List<WorkRequestListItem>, GenerateWorkOrderDto>
    {
        readonly IMvxNavigationService _navigationService;
        readonly IWorkRequestService _workRequestService;
        readonly IGroupService _groupService;
        readonly IParameterService _parameterService;
        readonly ISupplierService _supplierService;
        readonly IUserService _userService;
        /// <summary>
        /// Ids of the selected requests, captured in Prepare and sent unchanged by SaveCommand.
        /// </summary>
        private List<int> _workRequestIds { get; set; }
        /// <summary>
        /// Internal and ShowSupplier are kept opposite by Initialize, the two item-click commands
        /// and the Type setter for values 0 and 1.
        /// </summary>
        public bool Internal { get; set; } = true;
        public WorkRequestGenerateWorkOrderViewModel(
            IMvxNavigationService navigationService,
            IWorkRequestService workRequestService,
            IGroupService groupService,
            IParameterService parameterService,
            ISupplierService supplierService,
            IUserService userService)
        {
            _navigationService = navigationService;
            _workRequestService = workRequestService;
            _groupService = groupService;
            _parameterService = parameterService;
            _supplierService = supplierService;
            _userService = userService;
        }

        public bool ShowSupplier { get; set; }
        public UserDto User { get; set; }
        public EntityDto SelectedGroup { get; set; }
        public EntityDto SelectedTasksGroup { get; set; }
        public EntityDto SelectedSupplier { get; set; }

        /// <summary>
        /// Encodes the choice for a two-option selector: 0 means internal and 1 means external. Any
        /// other value sets both Internal and ShowSupplier to false, and the getter then reports 1.
        /// </summary>
        public int Type
        {
            get
            {
                return !Internal ? 1 : 0;
            }
            set
            {
                Internal = (value == 0);
                ShowSupplier = (value == 1);
                RaiseAllPropertiesChanged();
            }
        }
        public bool CanCreateInternalWorkOrder { get; set; }
        public bool CanCreateExternalWorkOrder { get; set; }
        public bool Initialized { get; set; }
        /// <summary>
        /// Only the ids are kept, and the list items themselves are dropped.
        /// </summary>
        public override void Prepare(List<WorkRequestListItem> workRequests)
        {
            _workRequestIds = workRequests.Select(wr => wr.Id).ToList();
        }

        /// <summary>
        /// The default group is the user's own group, copied into a new EntityDto.
        /// </summary>
        public override async Task Initialize()
        {
            User = await _userService.Get();
            SelectedGroup = new EntityDto()
            {
                Id = User.Group.Id,
                Description = User.Group.Description
            };
            // Internal is false only when the user can create external orders but not internal
            // ones. A user with neither permission still defaults to internal.
            Internal = User.CanCreateWorkOrderInternal || (!User.CanCreateWorkOrderInternal && !User.CanCreateWorkOrderExternal);
            ShowSupplier = !Internal;
            Initialized = true;
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Every property is raised because the view depends on both flags.
        /// </summary>
        public  IMvxAsyncCommand InternalItemClickCommand => new MvxAsyncCommand(async () =>
        {
            Internal = true;
            ShowSupplier = false;
            await RaiseAllPropertiesChanged();
        });

        public IMvxAsyncCommand ExternalItemClickCommand => new MvxAsyncCommand(async () =>
        {
            Internal = false;
            ShowSupplier = true;
            await RaiseAllPropertiesChanged();
        });


        /// <summary>
        /// Fetches groups, casts each one to EntityDto for the finder, and awaits the list the
        /// finder returns. A null result clears the selection, and otherwise the first entity is
        /// kept.
        /// </summary>
        public ICommand FindGroupCommand => new MvxAsyncCommand(async () =>
        {
            var items = await ResponseBuilder.ExecuteAsync(() => _groupService.GetAll(), false);
            var groupsTask = _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(items.Select(x => (EntityDto)x).ToList()));
            var groups = await groupsTask;
            SelectedGroup = groups?.FirstOrDefault();
            await RaisePropertyChanged(() => SelectedGroup);
        });

        public ICommand FindTasksGroupCommand => new MvxAsyncCommand(async () =>
        {
            // Same flow as FindGroupCommand, but the source is the parameter service queried with
            // the fixed "GT" key.
            var items = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("GT"), false);
            var groupsTask = _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(items.Select(x => (EntityDto)x).ToList()));
            var groups = await groupsTask;
            SelectedTasksGroup = groups?.FirstOrDefault();
            await RaisePropertyChanged(() => SelectedTasksGroup);
        });


        /// <summary>
        /// Same flow again, for suppliers. The selection stays set even if the user switches back
        /// to internal.
        /// </summary>
        public ICommand FindSupplierCommand => new MvxAsyncCommand(async () =>
        {
            var items = await ResponseBuilder.ExecuteAsync(() => _supplierService.GetAll(), false);
            var suppliersTask = _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(items.Select(x => (EntityDto)x).ToList()));
            var suppliers = await suppliersTask;
            SelectedSupplier = suppliers?.FirstOrDefault();
            await RaisePropertyChanged(() => SelectedSupplier);
        });


        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Every id that was never selected goes out as null. SupplierId is sent whenever a
            // supplier was picked, whatever the value of Internal.
            var generateWo = new GenerateWorkOrderDto
            {
                GroupId = SelectedGroup?.Id,
                TasksGroupId = SelectedTasksGroup?.Id,
                Internal = Internal,
                SupplierId = SelectedSupplier?.Id,
                WorkRequestIds = _workRequestIds
            };

            await ResponseBuilder.ExecuteAsync(async ()  =>
            {
                await _workRequestService.Generate(generateWo);
                return true;
            }, true);

            // The caller receives the DTO that was built here, not a response from the service.
            await _navigationService.Close(this, generateWo);
        });


        /// <summary>
        /// Closes the view without a result, so nothing is generated.
        /// </summary>
        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

    }
}
