/*
 * Converts tasks between the server read DTO, the domain Task entity (reached through the using
 * alias) and two outgoing shapes, TaskDto and the more general EntityDto. None of the methods
 * checks for null, so the source must be non-null.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Task = Syletix.Mobile.Core.Infraestructure.Domain.Entities.Task;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class TaskMapping
    {
        public static Task MapToDomain(this TaskGetDto task)
        {
            return new Task
            {
                Id = task.Id,
                Description = task.Description,
                Key = task.Key,
                TypeId = task.TypeId,
                Type = task.Type,
                Details = task.Details,
            };
        }

        /// <summary>
        /// Packs TypeId and Type into a ParameterDto and passes Details through; MapToEntityDto
        /// builds the same content with EntityDto as the target type.
        /// </summary>
        public static TaskDto MapToDto(this Task task)
        {
            return new TaskDto
            {
                Id = task.Id,
                Description = task.Description,
                Key = task.Key,
                Type = new ParameterDto { Id = task.TypeId, Description = task.Type },
                Details = task.Details,
            };
        }

        public static EntityDto MapToEntityDto(this Task task)
        {
            return new EntityDto
            {
                Id = task.Id,
                Description = task.Description,
                Type = new ParameterDto { Id = task.TypeId, Description = task.Type },
                Key = task.Key,
                Details = task.Details,
            };
        }
    }
}
