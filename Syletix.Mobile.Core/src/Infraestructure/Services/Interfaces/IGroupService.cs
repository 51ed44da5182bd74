/*
 * Lists groups as GroupDto items alongside the IBaseService members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IGroupService : IBaseService
    {
        Task<List<GroupDto>> GetAll();
    }
}
