/*
 * Keeps a local voucher store in step with a remote REST API and serves vouchers to the app.
 * Synchronize pushes locally changed vouchers, replaces the synchronized local copies with the
 * server's full list, and raises a local notification for each voucher newer than the last one
 * recorded as notified. GetList, GetById and Save read or change only the local repository, while
 * DownloadFromInternet fetches a report straight from the API. Synchronize, GetList and Save run
 * inside the base class's ExecuteService, each with a mode naming the kind of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using SyleBex.Services;
using Refit;
using Shiny.Notifications;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class VoucherService : BaseService, IVoucherService
    {
        private readonly IVoucherRepository _voucherRepository;
        private readonly INotifiedRepository _notifiedRepository;
        private readonly INotificationService _notificationService;

        public VoucherService(IVoucherRepository voucherRepository, 
                              INotifiedRepository notifiedRepository, 
                              INotificationService notificationService)
        {
            _voucherRepository = voucherRepository;
            _notifiedRepository = notifiedRepository;
            _notificationService = notificationService;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<IVoucherRestService>();

                var unsyncedVouchers = await this._voucherRepository.GetAllUnsynchronized();
                // The mapping is lazy; it is enumerated by the Count check and again when the
                // vouchers are posted.
                var unsyncedVouchersDtos = unsyncedVouchers.Select((v) => VoucherMapping.MapToPostDto(v));

                IEnumerable<MessageResultDto> errors = null;
                IList<VoucherGetDto> vouchers;

                if (unsyncedVouchersDtos.Count() > 0)
                {
                    // Posting before GetAll means the fetched list already reflects what was just
                    // sent.
                    var postResult = await client.SaveFromMobile(await GetToken(), unsyncedVouchersDtos);
                    vouchers = await client.GetAll(await GetToken());

                    // Failures are kept aside rather than thrown here, so the local replace and
                    // the notifications below still run before the exception is raised.
                    errors = postResult.Where(x => !x.Success);

                    foreach(var result in postResult.Where(w => w.Success))
                    {
                        // Each successful result's Id is parsed as a local voucher id and that
                        // pending local copy is removed; an Id that is not numeric makes int.Parse
                        // throw.
                        await _voucherRepository.Remove(int.Parse(result.Id));
                    }
                }
                else
                    vouchers = await client.GetAll(await GetToken());

                //delete all synchronizeds
                await _voucherRepository.RemoveAllSynchronized();

                //insert new sync
                await _voucherRepository.InsertList(vouchers.Select(s => VoucherMapping.MapToDomain(s)));

                // Notifications are tracked by the highest server Id already announced for the
                // Voucher entity type.
                var lastNotified = await _notifiedRepository.GetLastNotifiedEntityId(typeof(Voucher));

                // Example: lastNotified is 10 and the server returns Ids 9, 11 and 12; only 11 and
                // 12 are announced, in order of Number.
                var vouchersToNotify = vouchers.Where(x => x.Id > lastNotified)
                                               .OrderBy(s => s.Number);

                foreach (var voucher in vouchersToNotify)
                {
                    await _notificationService.Send(new Shiny.Notifications.Notification
                    {
                        Title = AppResources.AuthorizeVoucher,
                        Message = $"{voucher.VoucherType} #{voucher.Number}",
                        Payload = new Dictionary<string, string>
                        {
                            { "category","VOUCHER" },
                            { "id", voucher.Id.ToString() }
                        }
                    });
                }

                // Records the highest announced Id (12 in the example above), so the same vouchers
                // are not announced on the next sync.
                if (vouchersToNotify.Count() > 0)
                {
                    await _notifiedRepository.Insert(new Notified
                    {
                        Entity = typeof(Voucher).ToString(),
                        EntityId = vouchersToNotify.Max(x => x.Id)
                    });
                }


                // When nothing was posted, errors is still null; the ?. makes the comparison
                // false, so no exception is thrown.
                if (errors?.Count() > 0)
                {
                    // Only the first failure's message is surfaced, even if several posts failed.
                    throw new BusinessException(errors.First().Message);
                }

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<List<VoucherListItem>> GetList()
        {
            return await ExecuteService(async () =>
            {
                var vouchers = await this._voucherRepository.GetAll();
                return vouchers.OrderByDescending(o => o.CreatedDate)
                               .Select(s => VoucherMapping.MapToListItem(s))
                               .ToList();
            }, ServiceExecutionMode.Query);
        }

        public async Task<byte[]> DownloadFromInternet(int id)
        {
            // Runs outside ExecuteService and builds its own Refit client from the API URL instead
            // of using BuildRestClientService.
            if (Utils.HasInternetConnection())
            {
                byte[] data = null;

                var client = Refit.RestService.For<IVoucherRestService>(GetApiURL());
                HttpResponseMessage response = await client.DownloadVoucherReport(await GetToken(), id);
                // Any status other than 200 OK returns null rather than throwing, so callers must
                // handle a null array.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                }
                return data;
            }

            throw new NoInternetConnectionException();
        }


        public async Task Save(VoucherDto voucherDto)
        {
            await ExecuteService<bool>(async () =>
            {
                var voucher = await _voucherRepository.GetById(voucherDto.Id);
                // Marks the voucher as locally changed after it has been loaded by Id.
                voucher.State = SynchronizationState.Updated;
                // Authorization is read through .Value, so the DTO must carry a value or an
                // InvalidOperationException is thrown.
                voucher.Authorization = voucherDto.Authorization.Value;
                voucher.AuthorizeObservations = voucherDto.AuthorizeObservations;

                await _voucherRepository.Update(voucher);
                return true;
            }, ServiceExecutionMode.Command);            
        }

        public async Task<VoucherDto> GetById(int id)
        {
            // Reads straight from the local repository without the ExecuteService wrapper.
            return VoucherMapping.MapToDto(await _voucherRepository.GetById(id));
        }
    }
}
