/*
 * Mirrors the server's user groups into a local repository and reads them back as DTOs.
 * Synchronize downloads all groups, clears the repository and inserts them, mapping
 * IsAdministrator to IsAdmin. GetAll maps the stored rows back the other way. Both run through
 * ExecuteService, in synchronization and query mode respectively.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using SyleBex.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class GroupService : BaseService, IGroupService
    {
        private readonly IGroupRepository _groupRepository;
        public GroupService(IGroupRepository groupRepository)
        {
            _groupRepository = groupRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<IEntitiesRestService>();

                var token = await GetToken();
                var groups = await client.GetAllGroups(token);

                // Removal happens only after the download returns, so a failed fetch leaves the
                // stored groups untouched.
                await _groupRepository.RemoveAll();

                await _groupRepository.InsertList(groups.Select(s => new Group()
                {
                    Id = s.Id,
                    Description = s.Description,
                    IsAdmin = s.IsAdministrator,
                }));

                return true;

            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<List<GroupDto>> GetAll()
        {
            return await ExecuteService(async () =>
            {
                // Only Id, Description and the admin flag are copied in each direction, so these
                // three fields are all that pass between server, repository and DTO.
                var groups = (await _groupRepository.GetAll()).Select(s => new GroupDto()
                {
                    Id = s.Id,
                    Description = s.Description,
                    IsAdministrator = s.IsAdmin,
                });
                return groups.ToList();
            }, ServiceExecutionMode.Query);
        }
    }
}
