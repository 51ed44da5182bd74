/*
 * Mirrors the server's supplier list into a local repository and exposes it as DTOs. Synchronize
 * pulls all suppliers through the entities REST client, clears the local table and inserts the
 * fresh rows. GetAll reads those rows back. Only Id and Description are copied in either
 * direction, both into the domain Supplier and into SupplierDto.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Services;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class SupplierService : BaseService, ISupplierService
    {
        private readonly ISupplierRepository _supplierRepository;

        public SupplierService(ISupplierRepository supplierRepository)
        {
            _supplierRepository = supplierRepository;
        }

        public async Task<List<SupplierDto>> GetAll()
        {
            return await ExecuteService(
                async () =>
                {
                    var suppliers = await _supplierRepository.GetAll();

                    // Projects each stored supplier to a DTO holding just Id and Description. An
                    // empty repository result yields an empty list.
                    return suppliers.Select(s => new SupplierDto
                    {
                        Id = s.Id,
                        Description = s.Description,
                    }).ToList();
                }, ServiceExecutionMode.Query);
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(
                async () =>
                {
                    var service = BuildRestClientService<IEntitiesRestService>();

                    var token = await GetToken();

                    var suppliers = await service.GetAllSuppliers(token);

                    // Removal comes after the fetch, so a failure in GetAllSuppliers leaves the
                    // previous rows untouched.
                    await _supplierRepository.RemoveAll();
                    await _supplierRepository.InsertList(suppliers.Select(s => new Supplier
                    {
                        Id = s.Id,
                        Description = s.Description,
                    }));

                    // This line is reached only when the fetch, the removal and the insert have
                    // all completed without throwing.
                    return true;
                }, ServiceExecutionMode.Synchronization, forceSync);
        }
    }
}
