/*
 * Runs a full data synchronization when a user id is set, and reports sync status for each area.
 * Synchronize awaits CreateTables, then starts twenty-one area tasks at once and waits for all of
 * them. Each time one of eighteen of those tasks finishes, it publishes one shared SyncMessage
 * through the MvvmCross messenger. GetList asks each area service for its last synchronization
 * date and last error, and returns one row per area sorted by description. The two methods share
 * only the injected services and do not call each other; GetList only reads status and starts no
 * synchronization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdditionalMobile.Core.Repository;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.Models;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class SynchronizationService : BaseService, ISynchronizationService
    {
        /// <summary>
        /// These are the area services whose sync, last date and last error are driven here.
        /// _answerByTaskService and _fieldConfigurationService take part in Synchronize but get no
        /// row in GetList.
        /// </summary>
        private readonly IAssetService _assetService;
        private readonly IAssetPartService _assetPartService;
        private readonly ITaskService _taskService;
        private readonly ITraceableService _traceableService;
        private readonly ICalendarService _calendarService;
        private readonly IChecklistService _checklistService;
        private readonly IUserService _userService;
        private readonly IParameterService _parameterService;
        private readonly ISupplyService _supplyService;
        private readonly IWorkRequestService _workRequestService;
        private readonly IProductivityNewService _productivityNewService;
        private readonly IVoucherService _voucherService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IGroupService _groupService;
        private readonly ISupplierService _supplierService;
        /// <summary>
        /// _staffService drives two concurrent tasks in Synchronize: the staff sync, which
        /// publishes a message, and SendLocation(false), which does not.
        /// </summary>
        private readonly IStaffService _staffService;
        private readonly IAnswerByTaskService _answerByTaskService;
        private readonly ILayoutService _layoutService;
        /// <summary>
        /// _labelService is used only by GetList, to supply the descriptions of the layout, asset,
        /// part and task rows.
        /// </summary>
        private readonly ILabelService _labelService;
        private readonly IFieldConfigurationService _fieldConfigurationService;
        private readonly ICategoryService _categoryService;
        /// <summary>
        /// This messenger receives every SyncMessage published from Synchronize.
        /// </summary>
        private readonly IMvxMessenger _messenger;


        /// <summary>
        /// All collaborators arrive through constructor injection and are stored without checks.
        /// None is called here, so construction does not touch the database or the network.
        /// </summary>
        public SynchronizationService(
            IAssetService assetService,
            IAssetPartService assetPartService,
            ITaskService taskService,
            ITraceableService traceableService,
            ICalendarService calendarService,
            IChecklistService checklistService,
            IUserService userService,
            IParameterService parameterService,
            ISupplyService supplyService,
            IWorkRequestService workRequestService,
            IProductivityNewService productivityNewService,
            IVoucherService voucherService,
            IWorkOrderService workOrderService,
            IGroupService groupService,
            ISupplierService supplierService, 
            IStaffService staffService, 
            IAnswerByTaskService answerByTaskService, 
            ILayoutService layoutService, 
            ILabelService labelService, 
            IFieldConfigurationService fieldConfigurationService, 
            ICategoryService categoryService, 
            IMvxMessenger messenger)
        {
            _assetService = assetService;
            _assetPartService = assetPartService;
            _taskService = taskService;
            _traceableService = traceableService;
            _calendarService = calendarService;
            _checklistService = checklistService;
            _userService = userService;
            _parameterService = parameterService;
            _supplyService = supplyService;
            _workRequestService = workRequestService;
            _productivityNewService = productivityNewService;
            _voucherService = voucherService;
            _workOrderService = workOrderService;
            _groupService = groupService;
            _supplierService = supplierService;
            _staffService = staffService;
            _answerByTaskService = answerByTaskService;
            _layoutService = layoutService;
            _labelService = labelService;
            _fieldConfigurationService = fieldConfigurationService;
            _categoryService = categoryService;
            _messenger = messenger;
        }

        /// <summary>
        /// Returns true on every path: when the user check fails, when all areas finish, and when
        /// an exception is caught. The result therefore carries no success information; the errors
        /// reported by GetList and the published messages are where outcomes show up.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            // When there is no current user id above zero, nothing is created, synchronized or
            // published.
            if (GetCurrentUserId() > 0)
            {
                // Table creation is awaited on a fresh DatabaseContext before any area task
                // starts. It sits outside the try, so an exception here propagates to the caller
                // instead of being written to the console.
                var db = new DatabaseContext();
                await db.CreateTables();
               
                    
                    // A single message instance is reused for every publish, so subscribers cannot
                    // tell from the object itself which area completed.
                    var message = new SyncMessage(this, true, forceSync, null);
                try
                {
                    // Arguments are evaluated left to right, so the layout through calendar tasks
                    // are already running when the user argument awaits SecureStorage for the
                    // password; every later area starts only after that read returns. The username
                    // falls back to an empty string through Preferences, and a missing password
                    // becomes an empty string through ??. ContinueWith without options runs
                    // whether its antecedent succeeded, faulted or was cancelled, and these
                    // continuations ignore result. A failing area therefore still publishes, and
                    // its exception never reaches WhenAll. Only AnswerByTask, SendLocation and
                    // field configuration have no continuation, so only they can fault WhenAll
                    // directly.
                    await Task.WhenAll(
                        // Layouts
                        _layoutService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Assets
                        _assetService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Parts
                        _assetPartService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Tasks
                        _taskService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        //AnswerByTask
                        _answerByTaskService.Synchronize(forceSync),
                        // Traceables
                        _traceableService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Agenda
                        _calendarService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // User
                        _userService
                            .Sync(Preferences.Get("username", ""), await SecureStorage.GetAsync("password") ?? "", forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Parameter
                        _parameterService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Supplies
                        _supplyService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Productivity
                        _productivityNewService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Checklist
                        _checklistService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Voucher
                        _voucherService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Work Order
                        _workOrderService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Groups
                        _groupService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Supplier
                        _supplierService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Staff
                        _staffService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // Posición
                        _staffService.SendLocation(false),
                        //Label configuration
                        _fieldConfigurationService.Synchronize(forceSync),
                        //Category
                        _categoryService.Synchronize(forceSync)
                            .ContinueWith(result => { _messenger.Publish(message, excludeSubscribers: false); }),
                        // WR
                        _workRequestService.Synchronize(forceSync)
                            .ContinueWith(result =>
                            {
                                // This continuation publishes like the others. Completion order is
                                // unpredictable, so this need not be the final publish.
                                _messenger.Publish(message, excludeSubscribers: false);
                            })
                        );
                }
                catch (System.Exception e)
                {
                    // Awaiting WhenAll rethrows only the first exception among the faulted tasks,
                    // and an exception from the SecureStorage read lands here too. It is written
                    // to the console and the method falls through to return true.
                    System.Console.WriteLine(e.Message);
                }
                
            }
            return true;
        }

        /// <summary>
        /// Builds eighteen fixed rows, one per area. Each row holds a stable Id key, the area's
        /// last synchronization date and last error, and a localized description.
        /// </summary>
        public async Task<IList<SynchronizationListItem>> GetList()
        {
            var synchronizationList = new List<SynchronizationListItem>();
            // ConfigureAwait(false) lets the rest of this method run off the caller's
            // synchronization context. If labels is null, the four rows that read labels?. get a
            // null description.
            var labels = await _labelService.Get().ConfigureAwait(false);

            // The layout, asset, part and task rows take their text from the fetched labels; every
            // other row uses static AppResources strings.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _layoutService.GetLastSynchronizationDate(),
                Description = labels?.Layout,
                Errors = _layoutService.GetLastError(),
                Id = "LAYOUT"
            });

            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _parameterService.GetLastSynchronizationDate(),
                Errors = _parameterService.GetLastError(),
                Description = AppResources.Parameters,
                Id = "PARAM"
            });

            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _assetService.GetLastSynchronizationDate(),
                Description = labels?.Assets,
                Errors = _assetService.GetLastError(),
                Id = "ASSETS"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _assetPartService.GetLastSynchronizationDate(),
                Description = labels?.Parts,
                Errors = _assetPartService.GetLastError(),
                Id = "PARTS"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _taskService.GetLastSynchronizationDate(),
                Description = labels?.Tasks,
                Errors = _taskService.GetLastError(),
                Id = "TASKS"
            });
            // The supplies row is described with the material-and-tool resource. Ids such as
            // SUPPLIES are literal keys and stay separate from the description used for ordering.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _supplyService.GetLastSynchronizationDate(),
                Description = AppResources.MaterialAndTool,
                Errors = _supplyService.GetLastError(),
                Id = "SUPPLIES"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _traceableService.GetLastSynchronizationDate(),
                Description = AppResources.Traceables,
                Errors = _traceableService.GetLastError(),
                Id = "TRACEABLES"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _staffService.GetLastSynchronizationDate(),
                Errors = _staffService.GetLastError(),
                Description = AppResources.Staffs,
                Id = "STAFF"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _supplierService.GetLastSynchronizationDate(),
                Errors = _supplierService.GetLastError(),
                Description = AppResources.Suppliers,
                Id = "SUPPLIER"
            });
            // The calendar description is built by inserting the localized Tasks word into the
            // TaskReminders format string.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _calendarService.GetLastSynchronizationDate(),
                Description = string.Format(AppResources.TaskReminders, AppResources.Tasks),
                Errors = _calendarService.GetLastError(),
                Id = "CALENDAR"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _checklistService.GetLastSynchronizationDate(),
                Errors = _checklistService.GetLastError(),
                Description = AppResources.Checklists,
                Id = "CHECKLISTS"
            });
            // WR and WO are the short fixed Ids of the work-request and work-order rows; anything
            // matching rows by Id must use these exact strings.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _workRequestService.GetLastSynchronizationDate(),
                Errors = _workRequestService.GetLastError(),
                Description = AppResources.WorkRequests,
                Id = "WR"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _categoryService.GetLastSynchronizationDate(),
                Errors = _categoryService.GetLastError(),
                Description = AppResources.Categories,
                Id = "CATEGORIES"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _workOrderService.GetLastSynchronizationDate(),
                Errors = _workOrderService.GetLastError(),
                Description = AppResources.WorkOrders,
                Id = "WO"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _productivityNewService.GetLastSynchronizationDate(),
                Errors = _productivityNewService.GetLastError(),
                Description = AppResources.ProductivityNews,
                Id = "PROD"
            });
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _voucherService.GetLastSynchronizationDate(),
                Errors = _voucherService.GetLastError(),
                Description = AppResources.Vouchers,
                Id = "VOUCH"
            });
            // This row reports the user service, which Synchronize drives through Sync with the
            // stored credentials rather than through Synchronize.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _userService.GetLastSynchronizationDate(),
                Errors = _userService.GetLastError(),
                Description = AppResources.Account,
                Id = "USER"
            });
            // GROUP is the last row added, but after sorting its position depends on the localized
            // UserGroups text.
            synchronizationList.Add(new SynchronizationListItem
            {
                LastSynchronizationDate = _groupService.GetLastSynchronizationDate(),
                Errors = _groupService.GetLastError(),
                Description = AppResources.UserGroups,
                Id = "GROUP"
            });

            // Sorting by Description uses the default string comparer, which places null
            // descriptions first. OrderBy is stable, so rows with equal descriptions keep the
            // insertion order above; for example, when labels is null the first rows are LAYOUT,
            // ASSETS, PARTS and TASKS.
            return synchronizationList.OrderBy(o => o.Description).ToList();
        }
    }
}
