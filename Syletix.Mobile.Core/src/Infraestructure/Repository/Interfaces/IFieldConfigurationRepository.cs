using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Field settings, general per option menu or overridden per category.
    /// </summary>
    public interface IFieldConfigurationRepository : IBaseRepository<FieldConfiguration>
    {
        Task<IList<FieldConfiguration>> GetByOptionMenu(int optionMenu);

        Task<FieldConfiguration> GetFieldByOptionMenu(int optionMenu, int field);

        Task<IList<FieldConfiguration>> GetByCategoryId(Guid categoryId);

        Task<FieldConfiguration> GetFieldByCategoryId(Guid categoryId, int field);
    }
}
