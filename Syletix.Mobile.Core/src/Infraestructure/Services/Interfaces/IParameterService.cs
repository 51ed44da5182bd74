/*
 * Parameters grouped by a type string: GetAll returns the list for that type and GetDefault a
 * single entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IParameterService : IBaseService
    {
        Task<List<ParameterDto>> GetAll(String parameterType);

        Task<ParameterDto> GetDefault(String parameterType);
    }
}
