using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Layout (location) tree, keyed by Guid.
    /// </summary>
    public interface ILayoutRepository : IBaseRepository<Layout>
    {
        /// <summary>
        /// Ordered by Level, then Sequence.
        /// </summary>
        Task<IList<Layout>> GetAll();
    }
}
