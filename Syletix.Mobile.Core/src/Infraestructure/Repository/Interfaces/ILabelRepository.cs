using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// The site's labels for layout, asset, part, task and other fields.
    /// </summary>
    public interface ILabelRepository : IBaseRepository<LabelConfiguration>
    {
    }
}
