/*
 * Gives LabelConfiguration storage the base repository's operations with no additions.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
	public class LabelRepository : BaseRepository<LabelConfiguration>, ILabelRepository
	{
    }
}
