/*
 * Keeps checklists, their per-asset details, answers and supply usage in local repositories, and
 * exchanges them with a remote REST service. Synchronize gathers unsynchronized checklists with
 * their details, answers and supplies, posts them, downloads the server's list and rebuilds the
 * local store around any rejected checklists. Save stores an edited checklist and its changed
 * details as Updated and replaces their answer and supply rows. It passes a CurrentlySyncing
 * record to ExecuteService. The query methods read the local repositories and turn rows into DTOs
 * through ChecklistMapping.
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
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using SyleBex.Repository;
using SyleBex.Services;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class ChecklistService : BaseService, IChecklistService
    {
        readonly IChecklistRepository _checklistRepository;
        readonly IDetailChecklistRepository _detailChecklistRepository;
        readonly IAnswerByDetailChecklistRepository _answerByDetailChecklistRepository;
        readonly ISupplyRepository _supplyRepository;
        readonly IChecklistSupplyRepository _checklistSupplyRepository;
        readonly IUserService _userService;
        
        public ChecklistService(IChecklistRepository checklistRepository, 
            IDetailChecklistRepository detailChecklistRepository,
            IAnswerByDetailChecklistRepository answerByDetailChecklistRepository,
            ISupplyRepository supplyRepository,
            IChecklistSupplyRepository checklistSupplyRepository,
            IUserService userService)
        {
            _checklistRepository = checklistRepository;
            _detailChecklistRepository = detailChecklistRepository;
            _answerByDetailChecklistRepository = answerByDetailChecklistRepository;
            _supplyRepository = supplyRepository;
            _checklistSupplyRepository = checklistSupplyRepository;
            _userService = userService;
        }
        
        /// <summary>
        /// Runs inside ExecuteService in Synchronization mode, with forceSync passed through;
        /// currentlySyncing, when given, names the checklist just saved from a screen. The local
        /// store is rebuilt before any rejection is reported, so a BusinessException still leaves
        /// the downloaded data in place.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                // One client with a five-minute timeout serves the post and both downloads below.
                var client = BuildRestClientService<IChecklistRestService>(TimeSpan.FromMinutes(5));

                IList<ChecklistPostDto> list = new List<ChecklistPostDto>();

                var domainList = await _checklistRepository.GetAllUnsynchronized();
                var detailsDomain = await _detailChecklistRepository.GetAllUnsynchronized();
                // Answers and supplies are loaded in full, not only unsynchronized ones, and are
                // matched to each detail by ChecklistDetailId while mapping.
                var answers = await _answerByDetailChecklistRepository.GetAll();
                var supplies = await _checklistSupplyRepository.GetAll();

                // Each unsynchronized checklist becomes one post DTO carrying only its
                // unsynchronized details; a checklist with none of them is posted with an empty
                // detail list.
                domainList.ForEach(checklist =>
                {
                    list.Add(
                         ChecklistMapping.MapToPostDto(checklist, 
                             detailsDomain.Where(d => d.ChecklistId == checklist.Id)
                                .Select(d => 
                                    ChecklistMapping.MapToDetailPostDto(d,
                                        answers.Where(a => a.ChecklistDetailId == d.Id), 
                                        supplies.Where(s => s.ChecklistDetailId == d.Id)))));
                });

                IEnumerable<MessageResultDto> errors = null;
                IEnumerable<MessageResultDto> detailErrors = null;
                // Marks a sync started by Save, where currentlySyncing holds the saved checklist's
                // id.
                var fromUI = currentlySyncing != null;

                IList<ChecklistGetDto> checklists;
                // When nothing is pending, no post is made and errors and detailErrors stay null,
                // so every downloaded checklist and detail is inserted below.
                if (list.Count > 0)
                {
                    var postResult = await client.Save(await GetToken(), list);
                    // The download follows the post, so checklists the server just accepted come
                    // back in their server form. Result ids are parsed with int.Parse and must be
                    // numeric strings.
                    checklists = await client.GetAll(await GetToken());

                    errors = postResult.Where(x => !x.Success);
                    // detailErrors is only tested for null below; its contents are not read.
                    detailErrors = errors.SelectMany(x => x.Children1);

                    // Removes the local copy of every checklist the server accepted. When started
                    // from a screen, the checklist saved there is removed even if rejected, so the
                    // fresh server copy replaces it.
                    foreach (var result in postResult.Where(w => w.Success || (fromUI && int.Parse(w.Id) == currentlySyncing.Id)))
                    {
                        await _checklistRepository.Remove(int.Parse(result.Id));
                        await _detailChecklistRepository.RemoveAllByChecklistId(int.Parse(result.Id));
                    }
                }
                else
                {
                    checklists = await client.GetAll(await GetToken());
                }

                // Ids of posted checklists the server rejected, leaving out the one saved from the
                // screen. Example: 4 and 7 are posted and both rejected, with currentlySyncing.Id
                // 7; only 4 is kept here, while 7 was removed above and takes the downloaded copy.
                // The query is deferred and runs again at each use.
                var checklistWithError = list.Where(w => errors != null && errors.Any(e => int.Parse(e.Id) == w.Id && (!fromUI || (fromUI && currentlySyncing.Id != w.Id)))).Select(w => w.Id);

                await _checklistRepository.RemoveAllSynchronized();
                await _detailChecklistRepository.RemoveAllSynchronized();
                // The unsent details of rejected checklists stay local with their answers and
                // supplies. The other answers are cleared, as those for all downloaded details are
                // inserted again further down.
                var detailsKept = list
                    .Where(c => checklistWithError.Contains(c.Id))
                    .SelectMany(c => c.Details)
                    .Select(x => x.Id)
                    .ToList();
                await _answerByDetailChecklistRepository.RemoveAll(detailsKept);
                // The other stored supply usage is discarded. Downloaded details bring no
                // supplies, so GetDetails later rebuilds default supply rows from the asset
                // structure.
                await _checklistSupplyRepository.RemoveAll(detailsKept);

                // Details of rejected checklists are dropped, so the unsent local details are not
                // overwritten. When nothing was posted, detailErrors is null and every downloaded
                // detail is kept.
                var detailsToInsert = checklists.SelectMany(x => x.Details).Where(t => detailErrors == null || !checklistWithError.Any(e => e == t.ChecklistId));

                // Downloaded checklists whose id was rejected are skipped, since the unsent local
                // copy was not removed in the loop above.
                await _checklistRepository.InsertList(checklists.Where(w => !checklistWithError.Any(e => e == w.Id)).Select(s => ChecklistMapping.MapToDomain(s)));
                await _detailChecklistRepository.InsertList(detailsToInsert.Select(x => ChecklistMapping.MapToDetailDomain(x)));
                // Answers come only from the inserted details. Each is stored under its detail's
                // id, with its description as the answer text.
                await _answerByDetailChecklistRepository.InsertList(detailsToInsert.SelectMany(d => d.Answers.Select(a => new ChecklistDetailAnswer
                {
                    AnswerId = a.Id,
                    Answer = a.Description,
                    ChecklistDetailId = d.Id
                })));

                // Only the first rejection's message is raised; other rejections are dropped after
                // the rebuild.
                if (errors?.Count() > 0)
                    throw new BusinessException(errors.First().Message);

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }
        
        /// <summary>
        /// Lists every stored checklist, newest CreatedDate first.
        /// </summary>
        public async Task<List<ChecklistListItem>> GetList()
        {
            return await ExecuteService(async () =>
            {
                return (await _checklistRepository.GetAll())
                    .OrderByDescending(o => o.CreatedDate)
                    .Select(s => ChecklistMapping.MapToListItem(s)).ToList();

            }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// Details and their answers are read only when loadDetails is set, with one answer query
        /// per detail; otherwise MapToDto gets an empty detail list. Any failure is logged and
        /// rethrown.
        /// </summary>
        public async Task<ChecklistDto> GetById(int id, bool loadDetails = false)
        {
            IList<ChecklistDetailDto> details;

            try
            {

                details = new List<ChecklistDetailDto>();

                if (loadDetails)
                {
                    var detailsCollection = await _detailChecklistRepository.GetAllByChecklistId(id).ConfigureAwait(false);

                    foreach (var detail in detailsCollection)
                    {
                        var answers = await _answerByDetailChecklistRepository.GetAllByDetailId(detail.Id).ConfigureAwait(false);
                        details.Add(ChecklistMapping.MapToDetailDto(detail, answers));
                    }
                }

                var checklist = await _checklistRepository.GetById(id).ConfigureAwait(false);
                
                return ChecklistMapping.MapToDto(checklist, details);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, "Error in ChecklistService");
                throw ex;
            }
        }

        /// <summary>
        /// The repository may return several rows for one asset. Grouping by AssetId keeps the
        /// first row, so each asset appears once. Example: rows (5, Pump), (5, Pump), (9, Fan) give
        /// two entries, 5 and 9.
        /// </summary>
        public async Task<List<EntityDto>> GetAvailableAssets(int day, int checklistId)
        {
            return (await _detailChecklistRepository.GetAvailableAssets(day, checklistId))
                .Select(d => new EntityDto
                {
                   Id = d.AssetId,
                   Description = d.Asset
                })
                .GroupBy(x => x.Id)
                .Select(y => y.First())
                .ToList();
        }

        public async Task<List<ChecklistDetailDto>> GetAllDetails()
        {
            return (await _detailChecklistRepository.GetAll())
                .Select(d => ChecklistMapping.MapToDetailDto(d))
                .ToList();
        }

        public async Task<IList<int>> GetChecklistIdByAssetId(int assetId)
        {
            return await _detailChecklistRepository.GetChecklistIdByAssetId(assetId);
        }

        /// <summary>
        /// Groups the asset's unfinished details by checklist and loads each checklist with one
        /// query. It keeps only checklists of the current year and month that have an unfinished
        /// detail on today's day. Example: today is the 14th; a checklist for this month with
        /// unfinished details on days 3 and 14 is returned, one dated last month is not.
        /// </summary>
        public async Task<IList<int>> GetChecklistIdNotFinished(int assetId)
        {
            var detailsByAsset = await _detailChecklistRepository.GetDetailsNotFinishedByAssetId(assetId);
            var checklists = new List<ChecklistDto>();
            
            foreach (var group in detailsByAsset.GroupBy(d => d.ChecklistId))
            {
                checklists.Add(ChecklistMapping.MapToDto(await _checklistRepository.GetById(group.Key), group.Select(d => ChecklistMapping.MapToDetailDto(d)).ToList()));
            }

            return checklists.Where(c =>
            {
                if (c.Year == DateTime.Today.Year)
                {
                    if (c.Month == DateTime.Today.Month)
                    {
                        return c.Details.Count(d => d.Day == DateTime.Today.Day) > 0;
                    }
                }

                return false;
            }).Select(c => c.Id).ToList();
        }

        public async Task<ChecklistDetailDto> GetFirstItem(int checklistId)
        {
            return ChecklistMapping.MapToDetailDto(await _detailChecklistRepository.GetFirstItem(checklistId));
        }

        /// <summary>
        /// Picks the detail to open first; "first" and "last" follow the order the repository
        /// returns. For the current month, the last detail with no work order is chosen when its
        /// day is today. Otherwise the first detail without a work order is chosen, or the first
        /// row of any kind. With no rows, null is passed to MapToDetailDto.
        /// </summary>
        public async Task<ChecklistDetailDto> GetPreFilter(int checklistId, int year, int month)
        {
            var resultNotMapped = await _detailChecklistRepository.GetPreFilter(checklistId, year, month);

            var firstOptionNotMapped = resultNotMapped.LastOrDefault(x => x.WorkOrderId == null);

            if (DateTime.Today.Year == year && DateTime.Today.Month == month && firstOptionNotMapped != null && firstOptionNotMapped.Day == DateTime.Today.Day)
            {
                return ChecklistMapping.MapToDetailDto(firstOptionNotMapped);
            }

            var secondOptionNotMapped = resultNotMapped.FirstOrDefault(x => x.WorkOrderId == null);

            if (secondOptionNotMapped == null)
            {
                secondOptionNotMapped = resultNotMapped.FirstOrDefault();
            }

            return ChecklistMapping.MapToDetailDto(secondOptionNotMapped);
        }
        
        /// <summary>
        /// Like GetPreFilter, but rows are found by QR key and work orders are ignored: the last
        /// row is chosen when it falls on today in the current month, otherwise the first.
        /// </summary>
        public async Task<ChecklistDetailDto> GetPreFilterByQRKey(int checklistId, string qrKey, int year, int month)
        {
            var resultNotMapped = await _detailChecklistRepository.GetPreFilterByQRKey(checklistId, qrKey, year, month);

            var firstOptionNotMapped = resultNotMapped.LastOrDefault();

            if (DateTime.Today.Year == year && DateTime.Today.Month == month && firstOptionNotMapped != null && firstOptionNotMapped.Day == DateTime.Today.Day)
            {
                return ChecklistMapping.MapToDetailDto(firstOptionNotMapped);
            }

            return ChecklistMapping.MapToDetailDto(resultNotMapped.FirstOrDefault());
        }

        public async Task<ChecklistDetailDto> GetFilter(int checklistId, int assetId, int year, int month)
        {
            return ChecklistMapping.MapToDetailDto(await _detailChecklistRepository.GetFilter(checklistId, assetId, year, month));
        }

        /// <summary>
        /// Builds each detail with its answers and supplies, using one query per detail for each.
        /// </summary>
        public async Task<List<ChecklistDetailDto>> GetDetails(int checklistId, int? assetId, int day)
        {
            var systemOptions = (await _userService.Get()).SystemOptions;
            var anyNotFinishedFilter = systemOptions.FirstOrDefault(x => x.Id == SystemParameter.MobileChecklistNotFinishedFilter && x.Enabled);


            var details = new List<ChecklistDetailDto>();
            var detailsDomain = await _detailChecklistRepository.GetDetails(checklistId, assetId, day); 

            foreach (var detail in detailsDomain)
            {
                IList<ChecklistSupply> checklistSupplies = new List<ChecklistSupply>();
                
                // Details that admit supplies use their stored supply rows. When none are stored,
                // defaults are built from the supplies of the detail's asset, part and task,
                // marked IsTool false with no consumed, necessary or cost values. These defaults
                // are not stored here; Save stores whatever the detail carries back.
                if (detail.AdmitsSupplies)
                {
                    checklistSupplies = await _checklistSupplyRepository.GetByChecklistDetailId(detail.Id);

                    if (checklistSupplies.Count == 0)
                    {
                        var suppliesByPart = await _supplyRepository.GetByStructure(detail.AssetId, detail.PartId, detail.TaskId);

                        foreach (var supply in suppliesByPart)
                        {
                            checklistSupplies.Add(
                                new ChecklistSupply
                                {
                                    ChecklistDetailId = detail.Id,
                                    SupplyId = supply.Id,
                                    Supply = supply.Description,
                                    TypeId = supply.TypeId,
                                    Type = supply.Type,
                                    IsTool = false
                                });
                        }
                    }
                }
                
                details.Add(ChecklistMapping.MapToDetailDto(detail, await _answerByDetailChecklistRepository.GetAllByDetailId(detail.Id), checklistSupplies));
            }

            return details;
        }

        public async Task<List<EntityDto>> GetAssets(int checklistId)
        {
            return (await _detailChecklistRepository.GetAssets(checklistId))
                .Select(d => new EntityDto
                {
                    Id = d.Id,
                    Description = d.Description,
                    Key = d.Key
                }).ToList();
        }

        /// <summary>
        /// The CurrentlySyncing record carries the checklist id and every detail id. Its State is
        /// set only when something is saved. When every detail is already Synchronized, nothing is
        /// written, but ExecuteService still runs in Command mode with the record.
        /// </summary>
        public async Task Save(ChecklistDto checklistDto)
        {
            CurrentlySyncing currentlySyncing = new CurrentlySyncing()
            {
                Id = checklistDto.Id,
                Children1 = checklistDto.Details.Select(d => new CurrentlySyncing() { Id = d.Id})
            };

            await ExecuteService(async () =>
            {
                var unsynchronizedDetails = checklistDto.Details.Where(d => d.SynchronizationState != SynchronizationState.Synchronized);

                if (unsynchronizedDetails.Count() > 0)
                {
                    var checklist = ChecklistMapping.MapToDomain(checklistDto);
                    // The checklist and each saved detail are stored with state Updated.
                    checklist.State = SynchronizationState.Updated;

                    currentlySyncing.State = checklist.State;
                    await _checklistRepository.Update(checklist);

                    foreach (var detailDto in unsynchronizedDetails)
                    {
                        var detail = ChecklistMapping.MapToDetailDomain(detailDto, checklist.Id);
                        detail.State = SynchronizationState.Updated;

                        await _detailChecklistRepository.Update(detail);

                        // The detail's answer and supply rows are replaced, so saving the same
                        // detail twice stores them once.
                        await _answerByDetailChecklistRepository.RemoveList(await _answerByDetailChecklistRepository.GetAllByDetailId(detailDto.Id));
                        // Both existing sets are removed before any insert, so answers or supplies
                        // removed in the screen do not survive.
                        await _checklistSupplyRepository.RemoveList(await _checklistSupplyRepository.GetByChecklistDetailId(detailDto.Id));
                        await _answerByDetailChecklistRepository.InsertList(detailDto.Answers
                            .Select(a => new ChecklistDetailAnswer
                            {
                                ChecklistDetailId = detailDto.Id,
                                AnswerId = a.Id,
                                Answer = a.Description
                            }));
                        // Each supply row must carry a Supply with a Type. Either being null
                        // throws a NullReferenceException partway through the detail loop, after
                        // earlier details are already stored.
                        await _checklistSupplyRepository.InsertList(detailDto.Supplies
                            .Select(s => new ChecklistSupply
                            {
                                ChecklistDetailId = detailDto.Id,
                                SupplyId = s.Supply.Id,
                                Supply = s.Supply.Description,
                                TypeId = s.Supply.Type.Id,
                                Type = s.Supply.Type.Description,
                                Consumed = s.Consumed,
                                Necessary = s.Necessary,
                                Cost = s.Cost,
                                IsTool = s.Supply.IsTool
                            }));
                    }
                }
                
                return true;
            }, ServiceExecutionMode.Command, currentlySyncing: currentlySyncing);
            
        }
    }
}
