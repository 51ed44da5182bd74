/*
 * Categories keyed by Guid, returned either as a tree of CategoryDto or singly by id.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ICategoryService : IBaseService
    {
        Task<IList<CategoryDto>> GetAllAsTree();

        Task<CategoryDto> GetById(Guid id);
    }
}
