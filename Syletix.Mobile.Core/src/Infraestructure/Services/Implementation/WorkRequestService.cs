/*
 * Keeps the device's local store of work requests in step with the server and serves local reads
 * and edits to the app. Edits (save, delete, authorize, generate work order) only change local
 * rows and mark their synchronization state. Synchronize later posts those pending rows with their
 * custom fields, attachments and generate-work-order records. It then replaces the local data with
 * the server's list, keeping failed local edits, and raises notifications for requests not seen
 * before. Delete treats negative ids as local-only rows, and Save marks non-positive ids as New.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Syletix.Mobile.Core.Localization;
using SyleBex.Services;
using Shiny.Notifications;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class WorkRequestService : BaseService, IWorkRequestService
    {
        /// <summary>
        /// Option-menu id passed to the custom field repository when loading or replacing fields
        /// that belong to work requests.
        /// </summary>
        private const int WorkRequestOptionMenuId = 11;
        /// <summary>
        /// Entity type that tags attachments as belonging to a work request in the attachment
        /// repository.
        /// </summary>
        private const int WorkRequestAttachmentEntityType = -1002;

        private readonly IWorkRequestRepository _workRequestRepository;
        private readonly IUserService _userService;
        private readonly IAttachmentRepository _attachmentRepository;
        private readonly INotifiedRepository _notifiedRepository;
        private readonly INotificationService _notificationService;
        private readonly IGenerateWorkOrderRepository _generateWorkOrderRepository;
        private readonly ICustomFieldRepository _customFieldRepository;
        private readonly ICategoryService _categoryService;
        private readonly IWorkOrderService _workOrderService;

        public WorkRequestService(IWorkRequestRepository workRequestRepository,
                                  IUserService userService,
                                  IAttachmentRepository attachmentRepository,
                                  INotifiedRepository notifiedRepository,
                                  INotificationService notificationService,
                                  IGenerateWorkOrderRepository generateWorkOrderRepository,
                                  ICustomFieldRepository customFieldRepository,
                                  ICategoryService categoryService,
                                  IWorkOrderService workOrderService)
        {
            _workRequestRepository = workRequestRepository;
            _userService = userService;
            _attachmentRepository = attachmentRepository;
            _notifiedRepository = notifiedRepository;
            _notificationService = notificationService;
            _generateWorkOrderRepository = generateWorkOrderRepository;
            _customFieldRepository = customFieldRepository;
            _categoryService = categoryService;
            _workOrderService = workOrderService;
        }

        /// <summary>
        /// Posts pending changes first and only then refreshes from the server, so the server's
        /// list already reflects this device's edits. Local refresh and notifications still run
        /// when some posts fail; the first failure message is thrown only at the end.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                // Five-minute timeout, since both the batch post and the full download go through
                // this client.
                var client = BuildRestClientService<IWorkRequestRestService>(TimeSpan.FromMinutes(5));
                var customFields = await _customFieldRepository.GetByOptionMenu(WorkRequestOptionMenuId);
                var unsynchronizedAttachments = await _attachmentRepository.GetAllUnsynchronizedByEntityType(WorkRequestAttachmentEntityType);
                var generateWorkOrderlist = await _generateWorkOrderRepository.GetAll();
                var unsynchronized = await _workRequestRepository.GetAllUnsynchronized();
                // Deferred query: every Count, Where or loop over list below re-runs the mapping
                // over the already loaded collections. Each request is paired with its own custom
                // fields and attachments, and with the generate record whose Guid matches its
                // GenerateWorkOrderId, or null when none does.
                var list = unsynchronized.Select(wr => WorkRequestMapping.MapToPostDto(wr,
                                                     customFields.Where(c => c.EntityId == wr.Id),
                                                     unsynchronizedAttachments.Where(x => x.EntityId == wr.Id),
                                                     generateWorkOrderlist.Where(g => g.Guid == wr.GenerateWorkOrderId).FirstOrDefault()));

                IEnumerable<MessageResultDto> errors = null;
                // A non-null currentlySyncing marks a sync triggered by Save, and its Id names the
                // request being saved.
                bool fromUI = currentlySyncing != null;
                IList<WorkRequestGetDto> workRequests;

                // With nothing pending, the post is skipped and only the server list is fetched,
                // so errors stays null.
                if (list.Count() > 0)
                {
                    // The download happens after the post so the refreshed list includes what was
                    // just accepted.
                    var postResult = await client.Save(await GetToken(), list);
                    workRequests = await client.GetAll(await GetToken());
                    errors = postResult.Where(x => !x.Success);

                    // Successful posts are always dropped locally. A sync started from the UI
                    // (non-null currentlySyncing) also drops the request being saved if it failed,
                    // so the refreshed server copy replaces the local edit.
                    foreach (var result in postResult.Where(w => w.Success || (fromUI && int.Parse(w.Id) == currentlySyncing.Id)))
                    {
                        await _workRequestRepository.Remove(int.Parse(result.Id));
                        if (fromUI)
                        {
                            // In a UI sync every local attachment of the request is dropped,
                            // because the refreshed server data is inserted below. In a background
                            // sync only child attachments the server accepted are removed.
                            await _attachmentRepository.RemoveAllByEntityId(WorkRequestAttachmentEntityType, int.Parse(result.Id));
                        }
                        else
                        {
                            foreach (var child in result.Children1.Where(w => w.Success))
                            {
                                await _attachmentRepository.RemoveByAttachmentId(int.Parse(child.Id));
                            }
                        }
                    }
                }
                else
                {
                    workRequests = await client.GetAll(await GetToken());
                }

                // Ids of requests whose post failed, excluding the one being saved from the UI,
                // which was already dropped above. For example, if requests 5 and 7 fail during a
                // Save of 7, only 5 is kept here. Server copies of these ids are skipped on insert
                // so the unsent local edit survives.
                var workRequestsWithError = list.Where(w => errors != null &&
                                                            errors.Any(e => int.Parse(e.Id) == w.Id) &&
                                                           (!fromUI || (fromUI && currentlySyncing.Id != w.Id)))
                                                .Select(w => w.Id);

                // Clears rows that are not pending; failed edits remain because they are still
                // unsynchronized.
                await _workRequestRepository.RemoveAllSynchronized();
                await _attachmentRepository.RemoveAllSynchronizedByEntityType(WorkRequestAttachmentEntityType);
                // The custom field repository receives the failed ids together with the work
                // request option menu.
                await _customFieldRepository.RemoveAll(workRequestsWithError, OptionMenu.WorkRequest);

                // Ids of generate-work-order records attached to requests whose post failed.
                var hasGeneratedWorkOrders = list.Count(w => w.GenerateWorkOrder != null) > 0;
                var generatedWorkOrdersWithErrors = list.Where(w => errors != null && hasGeneratedWorkOrders && w.GenerateWorkOrder != null && errors.Any(e => int.Parse(e.Id) == w.Id))
                                                        .Select(w => w.GenerateWorkOrder.Id);

                // Every pending generate record is cleared whether or not its post succeeded.
                await _generateWorkOrderRepository.RemoveAll();

                //INSERT REFRESH DATA
                await _workRequestRepository.InsertList(workRequests.Where(w => !workRequestsWithError.Any(e => e == w.Id)).Select(s => WorkRequestMapping.MapToDomain(s)));
                // Server custom fields are inserted only for requests whose server copy was
                // inserted, skipping the failed ids. Attachments come from every server request
                // that has any.
                await _customFieldRepository.InsertList(workRequests.Where(w => !workRequestsWithError.Any(e => e == w.Id))
                                                                    .SelectMany(w => w.CustomFields)
                                                                    .Select(c => CustomFieldMapping.MapToDomain(c)));
                var attachments = workRequests.Where(s => s.Attachments != null)
                                              .SelectMany(w => w.Attachments)
                                              .Select(x => AttachmentMapping.MapToDomain(x));
                await _attachmentRepository.InsertList(attachments);

                // Work orders are refreshed when generate records were posted and the number of
                // failed ones differs from the number of posted requests. Three requests posted
                // with one failed generate record gives 3 against 1, so work orders sync; one
                // request whose generate record failed gives 1 against 1, so it is skipped.
                if (hasGeneratedWorkOrders && list.Count() != generatedWorkOrdersWithErrors.Count())
                {
                    await _workOrderService.Synchronize(true);
                }

                //NOTIFICACIONES
                var canAuthorize = (await _userService.Get()).CanAuthorizeRequests;
                // Highest request id already notified. Only server requests above it are
                // considered, in ascending Number order.
                var lastNotified = await _notifiedRepository.GetLastNotifiedEntityId(typeof(WorkRequest));
                var title = string.Empty;
                var message = string.Empty;
                var category = string.Empty;
                var workRequestsToNotify = workRequests.Where(x => x.Id > lastNotified).OrderBy(s => s.Number);

                // Zero means nothing has been notified before. In that case only requests awaiting
                // this user's authorization are announced, not every existing request.
                if (lastNotified > 0)
                {
                    foreach (var wr in workRequestsToNotify)
                    {
                        var notify = false;
                        // Announced as new when it has no urgency level. It is also announced as
                        // new when it has no work order and either its first urgency parameter is
                        // S or D and it is authorized, or the parameter is neither and Authorize
                        // is unset. Any other request is announced for authorization, but only to
                        // users who can authorize.
                        if ((wr.UrgencyLevelId == null ||
                            (wr.WorkOrderId == null &&
                           ((wr.Parameter1Urgency == "S" || wr.Parameter1Urgency == "D") && wr.Authorize.HasValue && wr.Authorize.Value ||
                            (wr.Parameter1Urgency != "S" && wr.Parameter1Urgency != "D") && !wr.Authorize.HasValue))))
                        {
                            // Title is the urgency level, prefixed with a warning sign when the
                            // third urgency parameter is "0", or the not-assigned text when no
                            // level is set.
                            title = wr.UrgencyLevelId != null ?
                                    (wr.Parameter3Urgency == "0" ? "⚠ " : "") + wr.UrgencyLevel :
                                    AppResources.NotAssigned;
                            message = $"{AppResources.WorkRequestCreated} #{wr.Number}";

                            category = "NEW_WORK_REQUEST";
                            notify = true;
                        }
                        else if (canAuthorize)
                        {
                            title = wr.UrgencyLevelId != null ?
                                    (wr.Parameter3Urgency == "0" ? "⚠ " : "") + wr.UrgencyLevel :
                                    AppResources.NotAssigned;

                            message = $"{AppResources.WorkRequestToAuthorize} #{wr.Number} - {wr.Asset}";

                            category = "WORK_REQUEST_TO_AUTHORIZE";
                            notify = true;
                        }

                        if (notify)
                        {
                            await _notificationService.Send(new Shiny.Notifications.Notification
                            {
                                Title = title,
                                Message = message,
                                Payload = new Dictionary<string, string>
                                {
                                    { "category", category },
                                    { "id", wr.Id.ToString() }
                                }
                            });
                        }
                    }
                }
                else if (canAuthorize)
                {
                    // S or D requests with Authorize unset are the ones still awaiting a decision.
                    foreach (var wr in workRequestsToNotify.Where(w => (w.Parameter1Urgency == "S" || w.Parameter1Urgency == "D") && !w.Authorize.HasValue))
                    {
                        await _notificationService.Send(new Shiny.Notifications.Notification
                        {
                            Title = wr.UrgencyLevelId != null ?
                                    (wr.Parameter3Urgency == "0" ? "⚠ " : "") + wr.UrgencyLevel :
                                    AppResources.NotAssigned,
                            Message = $"{AppResources.WorkRequestToAuthorize} #{wr.Number} - {wr.Asset}",
                            Payload = new Dictionary<string, string>
                            {
                                { "category", "WORK_REQUEST_TO_AUTHORIZE" },
                                { "id", wr.Id.ToString() }
                            }
                        });
                    }
                }

                // The highest id seen is recorded even when nothing was sent, so a later sync only
                // considers newer requests. A first sync by a user who cannot authorize therefore
                // sends nothing yet still advances the marker.
                if (workRequestsToNotify.Count() > 0)
                {
                    await _notifiedRepository.Insert(new Notified { Entity = typeof(WorkRequest).ToString(), EntityId = workRequestsToNotify.Max(x => x.Id) });
                }

                // Thrown after all local updates, so a failed post does not undo the refresh; only
                // the first error message surfaces.
                if (errors is { } && errors.Count() > 0)
                {
                    throw new BusinessException(errors.First().Message);
                }

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        /// <summary>
        /// Authorized requests from the local store, newest first by creation date.
        /// </summary>
        public async Task<List<WorkRequestListItem>> GetList()
        {
            return await ExecuteService(async () =>
            {
                var list = await _workRequestRepository.GetAllAuthorized();
                return list.OrderByDescending(o => o.CreatedDate).Select(s => WorkRequestMapping.MapToListItem(s)).ToList();
            });

        }

        /// <summary>
        /// Requests pending authorization, newest first, read only from local data.
        /// </summary>
        public async Task<List<WorkRequestListItem>> GetAuthorizationList()
        {
            return await ExecuteService(async () =>
            {

                var user = await _userService.Get().ConfigureAwait(false);

                var list = await _workRequestRepository.GetAllToAuthorize();

                // When the matching system option is present and enabled, only requests whose
                // attendant is the current user's staff member are kept. Requests with no
                // attendant are dropped in that case.
                if (user.SystemOptions.FirstOrDefault(s => s.Id == SystemParameter.WorkRequestOnlyAttendantCanAuthorizeEdit && s.Enabled) != null)
                {
                    list = list.Where(w => w.AttendantId.HasValue && w.AttendantId.Value == user.Staff.Id).ToList();
                }

                return list.OrderByDescending(o => o.CreatedDate).Select(s => WorkRequestMapping.MapToListItem(s)).ToList();

            });

        }

        /// <summary>
        /// The category is looked up only when the request has a CategoryId; otherwise null goes to
        /// the mapping.
        /// </summary>
        public async Task<WorkRequestDto> GetById(int id)
        {
            return await ExecuteService(async () =>
            {
                var workRequest = await _workRequestRepository.GetById(id);
                var attachments = (await _attachmentRepository.GetAllByEntity(id, WorkRequestAttachmentEntityType))
                                                              .Select(x => AttachmentMapping.MapToDto(x)).ToList();
                var customFields = (await _customFieldRepository.GetByEntityId(WorkRequestOptionMenuId, id))
                                                                .Select(c => CustomFieldMapping.MapToDto(c)).ToList();
                var category = workRequest.CategoryId.HasValue
                               ? await _categoryService.GetById(workRequest.CategoryId.Value)
                               : null;

                return WorkRequestMapping.MapToDto(workRequest, attachments, customFields, category);
            });

        }

        public async Task Delete(int id)
        {
            await ExecuteService(async () =>
            {
                var workRequest = await _workRequestRepository.GetById(id);
                // A negative id was never sent to the server, so the row is removed outright.
                // Otherwise it is marked Deleted so the next sync can send the deletion.
                if (workRequest.Id < 0)
                {
                    await _workRequestRepository.Remove(workRequest.Id);
                }
                else
                {
                    workRequest.State = SynchronizationState.Deleted;
                    await _workRequestRepository.Update(workRequest);
                }

                return true;
            }, ServiceExecutionMode.Command);
        }


        public async Task Save(WorkRequestDto workRequest)
        {
            // Built from the incoming DTO, so a brand-new request carries Id 0 here even though it
            // gets a new id below. Synchronize treats a non-null currentlySyncing as a UI-started
            // sync.
            CurrentlySyncing currentlySyncing = new CurrentlySyncing()
            {
                Id = workRequest.Id,
                Children1 = workRequest.Attachments.Select(a => new CurrentlySyncing
                {
                    Id = a.Id
                })
            };

            await ExecuteService(async () =>
            {
                var request = WorkRequestMapping.MapToDomain(workRequest);

                // Id 0 means a new request and gets a fresh local id. A positive id exists on the
                // server and becomes Updated. A negative id was never synced and stays New.
                if (workRequest.Id == 0)
                {
                    request.Id = await _workRequestRepository.GetNewId();
                    request.State = SynchronizationState.New;
                    await _workRequestRepository.Insert(request);
                }
                else
                {
                    request.State = workRequest.Id > 0 ? SynchronizationState.Updated : SynchronizationState.New;
                    await _workRequestRepository.Update(request);
                }
                currentlySyncing.State = request.State;

                // Only attachments that are New and have no server id are inserted, each linked to
                // the request's final id. Existing ones are left untouched.
                var attachments = workRequest.Attachments.Where(x => x.State == SynchronizationState.New && x.Id <= 0).Select(x => AttachmentMapping.MapToDomain(x)).ToList();
                foreach (var attachment in attachments)
                {
                    attachment.EntityId = request.Id;
                    await _attachmentRepository.Insert(attachment);
                }

                // Custom fields are replaced wholesale: all stored fields for the request are
                // removed before the DTO's set is inserted.
                await _customFieldRepository.RemoveByEntityId(WorkRequestOptionMenuId, request.Id);

                await _customFieldRepository.InsertList(workRequest.CustomFields.Select(c => 
                                                        CustomFieldMapping.MapToDomain(c, OptionMenu.WorkRequest, request.Id)));

                return true;
            }, ServiceExecutionMode.Command, false, currentlySyncing);
        }

        /// <summary>
        /// Only the local row changes; marking it Updated queues the decision for the next sync.
        /// </summary>
        public async Task SetAutorization(int id, bool authorize)
        {
            await ExecuteService(async () =>
            {
                var workRequest = await _workRequestRepository.GetById(id);
                workRequest.Authorize = authorize;
                workRequest.State = SynchronizationState.Updated;
                await _workRequestRepository.Update(workRequest);

                return true;
            }, ServiceExecutionMode.Command);
        }

        public async Task Generate(GenerateWorkOrderDto workOrder)
        {
            await ExecuteService(async () =>
            {
                // One Guid is shared by every selected request, so a single generated work order
                // covers all of them.
                var generateWorkOrderId = Guid.NewGuid();
                foreach (var item in workOrder.WorkRequestIds)
                {
                    var wr = await _workRequestRepository.GetById(item);
                    wr.State = SynchronizationState.Updated;
                    wr.GenerateWorkOrderId = generateWorkOrderId;
                    await _workRequestRepository.Update(wr);
                }

                // The DTO gets the same Guid, so Synchronize's lookup by Guid can pair the stored
                // record with each request.
                workOrder.Id = generateWorkOrderId;
                await _generateWorkOrderRepository.Insert(GenerateWorkOrderMapping.MapToDomain(workOrder));

                return true;
            }, ServiceExecutionMode.Command);
        }
    }
}
