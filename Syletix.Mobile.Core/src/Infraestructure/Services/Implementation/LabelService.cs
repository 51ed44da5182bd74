/*
 * Exposes the label configuration held in the local repository as a DTO, mapped through
 * LabelMapping.
 */
using System;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Repository.Implementation;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class LabelService : BaseService, ILabelService
    {
        readonly ILabelRepository _labelRepository;
        public LabelService(ILabelRepository labelRepository)
        {
            _labelRepository = labelRepository;
        }

        /// <summary>
        /// With ConfigureAwait(false), the mapping after the repository read does not resume on the
        /// caller's synchronization context.
        /// </summary>
        public async Task<LabelConfigurationDto> Get()
        {
            return LabelMapping.MapToDto(await _labelRepository.Get().ConfigureAwait(false));
        }
    }
}
