/*
 * Returns the single LabelConfigurationDto through a parameterless Get.
 */
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ILabelService : IBaseService
    {
        Task<LabelConfigurationDto> Get();
    }
}
