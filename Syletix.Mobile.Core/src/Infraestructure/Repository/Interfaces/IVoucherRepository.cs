/*
 * Gives the Voucher store the same pair of sync operations as the work-order and productivity
 * repositories: list pending rows, delete synchronized ones.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IVoucherRepository : IBaseRepository<Voucher>
    {
        /// <summary>
        /// Its counterpart is RemoveAllSynchronized, which takes no filter either.
        /// </summary>
        Task<List<Voucher>> GetAllUnsynchronized();

        /// <summary>
        /// Eliminar requisiciones ya sincronizadas
        /// </summary>
        /// <returns></returns>
        Task RemoveAllSynchronized();
    }
}
