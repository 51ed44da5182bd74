/*
 * Adds two Staff lookups, both returning IList: one narrowed by a supplier id, and a parameterless
 * one for attendants.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IStaffRepository : IBaseRepository<Staff>
    {
        Task<IList<Staff>> GetBySupplierId(int supplierId);

        Task<IList<Staff>> GetAttendants();
    }
}
