/*
 * Returns layouts from a caller-supplied filter list, shaped either as a tree or as a flat list.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ILayoutService : IBaseService
    {
        Task<IList<LayoutDto>> GetAllAsTree(IList<LayoutDto> filter);

        Task<IList<LayoutDto>> GetAllAsPlain(IList<LayoutDto> filter);
    }
}
