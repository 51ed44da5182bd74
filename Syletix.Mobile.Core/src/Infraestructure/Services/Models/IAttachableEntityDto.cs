/*
 * Entity that carries attachments: its id and attachment type are read-only, while the attachment
 * list and CanEdit can be replaced.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public interface IAttachableEntityDto
    {
        int EntityId { get; }

        IList<AttachmentDto> Attachments { get; set; }

        AttachmentTypeId AttachableEntityType { get; }
        bool CanEdit { get; set; }
    }
}
