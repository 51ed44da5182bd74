using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using SyleBex.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;
using Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Domain;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    /// <summary>
    /// Keeps productivity reports and their asset details in local storage and exchanges
    /// unsynchronized ones with the server.
    /// </summary>
    public class ProductivityNewService : BaseService, IProductivityNewService
    {
        private readonly IProductivityNewRepository _productivityNewRepository;
        private readonly IProductivityNewDetailRepository _productivityNewDetailRepository;

        public ProductivityNewService(IProductivityNewRepository productivityNewRepository,
                                      IProductivityNewDetailRepository productivityNewDetailRepository)
        {
            _productivityNewRepository = productivityNewRepository;
            _productivityNewDetailRepository = productivityNewDetailRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<IProductivityNewRestService>();
                var currentProductivityNews = await _productivityNewRepository.GetAllUnsynchronized();
                // This query is lazy, so each Count() or enumeration rebuilds the DTOs and reads
                // the details again, blocking once per report.
                var productivityNewPostDtos = currentProductivityNews.Select(s => s.MapToPostDto(_productivityNewDetailRepository.GetAllByProductivityNewId(s.Id).GetAwaiter().GetResult()));
                IEnumerable<MessageResultDto> errors = null;
                IList<ProductivityNewGetDto> productivityNews;

                if (productivityNewPostDtos.Count() > 0)
                {
                    // Pending reports are posted before the server list is fetched, so the fetched
                    // list can already contain the ones just accepted.
                    var postResult = await client.Save(await GetToken(), productivityNewPostDtos);
                    productivityNews = await client.GetAll(await GetToken());

                    errors = postResult.Where(x => !x.Success);
                    // Only rows the server accepted are removed locally; rejected ones stay
                    // unsynchronized and are sent again on the next sync.
                    foreach (var item in postResult.Where(w => w.Success))
                    {
                        // The result Id must parse as an int local Id, or int.Parse throws and the
                        // remaining accepted rows are left in place.
                        await _productivityNewRepository.Remove(int.Parse(item.Id));
                    }
                }
                else 
                {
                    productivityNews = await client.GetAll(await GetToken());
                }
                // Synchronized rows and details are cleared and replaced by the server copy, while
                // unsynchronized local rows survive.
                await _productivityNewRepository.RemoveAllSynchronized();
                await _productivityNewDetailRepository.RemoveAllSynchronized();
                await _productivityNewRepository.InsertList(productivityNews.Select(s => s.MapToDomain()));
                await _productivityNewDetailRepository.InsertList(productivityNews.SelectMany(s => s.Details).Select(x => x.MapToDetailDomain()));

                // The error is thrown only after the local data has been refreshed, so a rejection
                // still leaves the server list stored; only the first message is reported.
                if (errors is object && errors.Count() > 0)
                    throw new BusinessException(errors.First().Message, null);

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<List<ProductivityNewListItem>> GetList()
        {
            return await ExecuteService(async () =>
            {
                var productivityNews = await _productivityNewRepository.GetAll();

                // Newest reports come first.
                var orderedResult = productivityNews.OrderByDescending(o => o.CreatedDate);

                return orderedResult.Select(s => s.MapToListItem()).ToList();
            }, executionMode: ServiceExecutionMode.Query);
        }

        public async Task<ProductivityNewDto> GetById(int id)
        {
            // Details are read outside ExecuteService, so a failure here is not handled by it.
            var details = await _productivityNewDetailRepository.GetAllByProductivityNewId(id);

            return await ExecuteService(async () =>
            {
                var productivityNew = await _productivityNewRepository.GetById(id);

                // Linked assets are rebuilt from the stored detail rows, with only the Id and
                // description filled in.
                return productivityNew.MapToDto(details.Select(x => new AssetDto { Id = x.AssetId, Description = x.Asset }).ToList());
            }, executionMode: ServiceExecutionMode.Query);
        }

        public async Task Delete(int id)
        {
            // The row is only marked Deleted, not removed, so the deletion can still reach the
            // server on the next sync.
            var productivityNew = await _productivityNewRepository.GetById(id);
            productivityNew.State = SynchronizationState.Deleted;

            await ExecuteService(async () =>
            {
                await _productivityNewRepository.Update(productivityNew);
                return true;
            }, executionMode: ServiceExecutionMode.Command);
        }

        public async Task Save(ProductivityNewDto productivityNewDto)
        {
            await ExecuteService(async () =>
            {
                var productivityNew = productivityNewDto.MapToDomain();

                // An Id of zero or below marks a new report, which gets a fresh local Id and the
                // New state.
                if (productivityNewDto.Id <= 0)
                {
                    productivityNew.Id = await _productivityNewRepository.GetNewId();
                    productivityNew.State = SynchronizationState.New;
                    await _productivityNewRepository.Insert(productivityNew);
                }
                else
                {
                    productivityNew.State = SynchronizationState.Updated;
                    await _productivityNewRepository.Update(productivityNew);
                    // The existing details are dropped and written again from the DTO, so the
                    // asset list is replaced, not merged.
                    await _productivityNewDetailRepository.RemoveByProductivityNewId(productivityNew.Id);
                }

                // Details are linked by the Id set above, so for a new report they must be built
                // after GetNewId.
                var details = productivityNewDto.Assets.Select(x => new ProductivityNewDetail { ProductivityNewId = productivityNew.Id, AssetId = x.Id, Asset = x.Description });

                await _productivityNewDetailRepository.InsertList(details);

                return true;
            }, executionMode: ServiceExecutionMode.Command);
        }
    }
}
