/*
 * Serves field configuration records, which are settings that say which form fields appear for a
 * menu or a category. Synchronize replaces the local store with a full download from the entities
 * REST service. The list lookups read stored rows and map them to DTOs. They then build the result
 * in two steps: each mandatory work request option, as its stored row or as a default, followed by
 * custom-field rows with one per CustomField value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Repository.Implementation;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using SyleBex.Services;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class FieldConfigurationService : BaseService, IFieldConfigurationService
    {
        readonly IFieldConfigurationRepository _fieldConfigurationRepository;
        readonly IUserService _userService;

        public FieldConfigurationService(IFieldConfigurationRepository fieldConfigurationRepository, IUserService userService)
        {
            _fieldConfigurationRepository = fieldConfigurationRepository;
            _userService = userService;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () => 
            {
                var restService = BuildRestClientService<IEntitiesRestService>();

                var token = await GetToken();

                // The download runs before RemoveAll, so a failed token or fetch call throws
                // before the local table is cleared.
                var fieldConfiguration = await restService.GetFieldConfiguration(token);

                // Stored rows are wiped and the downloaded set is inserted whole, so the table
                // mirrors the server instead of merging. A row dropped on the server is gone
                // locally after a sync.
                await _fieldConfigurationRepository.RemoveAll();

                await _fieldConfigurationRepository.InsertList(fieldConfiguration.Select(s => FieldConfigurationMapping.MapToDomain(s)));

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);

        }

        public async Task<IList<FieldConfigurationDto>> GetByOptionMenu(OptionMenu optionMenu)
        {
            var result = await _fieldConfigurationRepository.GetByOptionMenu((int)optionMenu);

            // Sorting by CategoryId descending decides which row wins when several share a Field,
            // because FirstOrDefault below takes the first in this order.
            var persistedFieldConfiguration = result
                .OrderByDescending(f => f.CategoryId)
                .Select(f => FieldConfigurationMapping.MapToDto(f))
                .ToList();

            var fieldConfiguration = new List<FieldConfigurationDto>();

            // The mandatory list is taken for WorkRequest whatever optionMenu was passed, and the
            // output keeps its order. For example, with no stored WRNumber row, entry 0 is a
            // default DTO for WRNumber.
            foreach (var option in await GetMandatoryVisibleFields(Models.OptionMenu.WorkRequest))
            {
                var opt = persistedFieldConfiguration.FirstOrDefault(f => f.Field == option);

                if (opt is null)
                {
                    fieldConfiguration.Add(FieldConfigurationMapping.MapToDefaultFieldConfigurationDto(option));
                }
                else
                {
                    fieldConfiguration.Add(opt);
                }


            }

            // Only stored rows with a CustomField value are considered here, so ordinary fields
            // outside the mandatory list never reach the result.
            var customFields = persistedFieldConfiguration.Where(f => f.CustomField != null);

            foreach (var customFieldConfiguration in customFields)
            {
                // A custom field is added only if no entry already in the list has the same
                // CustomField value. For example, stored rows with 5, 5 and 7 add the first 5 and
                // the 7, and the second 5 is skipped.
                if (fieldConfiguration.FirstOrDefault(f => f.CustomField.HasValue && f.CustomField.Value == customFieldConfiguration.CustomField.Value) is null)
                {
                    fieldConfiguration.Add(customFieldConfiguration);
                }
            }

            return fieldConfiguration;
        }

        public async Task<FieldConfigurationDto> GetFieldByOptionMenu(OptionMenu optionMenu, Option field)
        {
            var fieldConfiguration = FieldConfigurationMapping.MapToDto(await _fieldConfigurationRepository.GetFieldByOptionMenu((int)optionMenu, (int)field));

            // First throws when the field is neither stored nor mandatory; the mandatory list
            // always comes from WorkRequest, whatever menu is given.
            if (fieldConfiguration is null)
                fieldConfiguration = FieldConfigurationMapping.MapToDefaultFieldConfigurationDto((await GetMandatoryVisibleFields(Models.OptionMenu.WorkRequest)).First(o => o == field));

            return fieldConfiguration;
        }

        /// <summary>
        /// Same merge as GetByOptionMenu, but over one category's rows and without sorting, so the
        /// repository's order decides which row wins among rows sharing a Field.
        /// </summary>
        public async Task<IList<FieldConfigurationDto>> GetByCategoryId(Guid categoryId)
        {
            var result = await _fieldConfigurationRepository.GetByCategoryId(categoryId);

            var persistedFieldConfiguration = result
                .Select(f => FieldConfigurationMapping.MapToDto(f))
                .ToList();

            var fieldConfiguration = new List<FieldConfigurationDto>();

            foreach (var option in await GetMandatoryVisibleFields(Models.OptionMenu.WorkRequest))
            {
                var opt = persistedFieldConfiguration.FirstOrDefault(f => f.Field == option);

                if (opt is null)
                {
                    fieldConfiguration.Add(FieldConfigurationMapping.MapToDefaultFieldConfigurationDto(option));
                }
                else
                {
                    fieldConfiguration.Add(opt);
                }


            }

            var customFields = persistedFieldConfiguration.Where(f => f.CustomField != null);

            foreach (var customFieldConfiguration in customFields)
            {
                if (fieldConfiguration.FirstOrDefault(f => f.CustomField.HasValue && f.CustomField.Value == customFieldConfiguration.CustomField.Value) is null)
                {
                    fieldConfiguration.Add(customFieldConfiguration);
                }
            }

            return fieldConfiguration;
        }

        public async Task<FieldConfigurationDto> GetFieldByCategoryId(Guid categoryId, Option field)
        {
            // A stored row for the category wins. Otherwise First throws InvalidOperationException
            // when field is not a mandatory option.
            var fieldConfiguration = FieldConfigurationMapping.MapToDto(await _fieldConfigurationRepository.GetFieldByCategoryId(categoryId, (int)field));

            if (fieldConfiguration is null)
                fieldConfiguration = FieldConfigurationMapping.MapToDefaultFieldConfigurationDto((await GetMandatoryVisibleFields(OptionMenu.WorkRequest)).First(o => o == field));

            return fieldConfiguration;
        }

        /// <summary>
        /// Builds a new list on each call, so callers can change it without affecting later calls.
        /// Only WorkRequest has an entry, so any other menu throws KeyNotFoundException.
        /// </summary>
        private async Task<IList<Option>> GetMandatoryVisibleFields(OptionMenu optionMenu)
        {
            var options = new Dictionary<OptionMenu, Func<List<Option>>>();

            var user = await _userService.Get().ConfigureAwait(false);

            options.Add(OptionMenu.WorkRequest, () =>
            {
                return new List<Option>() {
                    Option.WRNumber,
                    Option.WRPetitioner,
                    Option.WRAttendant,
                    Option.WRUrgencyLevel,
                    Option.WRProject,
                    Option.WRGenerationDate,
                    Option.WRRequiredDate,
                    Option.WROdometerValue,
                    Option.WRAsset,
                    Option.WRDetails,
                    Option.WRAttachments,
                    Option.WRCommentsSolution,
                    Option.WRAssetStop,
                };
            });

            return options[optionMenu].Invoke();
        }
    }
}
