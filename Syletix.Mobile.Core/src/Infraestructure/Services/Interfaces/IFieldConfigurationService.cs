/*
 * Field configurations looked up two ways, by OptionMenu or by category Guid, each either as the
 * whole list or as the single entry for one Option field.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IFieldConfigurationService : IBaseService
    {
        Task<IList<FieldConfigurationDto>> GetByOptionMenu(OptionMenu optionMenu);

        Task<FieldConfigurationDto> GetFieldByOptionMenu(OptionMenu optionMenu, Option field);

        Task<IList<FieldConfigurationDto>> GetByCategoryId(Guid categoryId);

        Task<FieldConfigurationDto> GetFieldByCategoryId(Guid categoryId, Option field);
    }
}
