/*
 * Converts attachments between the service's fetched record, the domain Attachment, the app-side
 * AttachmentDto and the upload record. Each direction copies a different subset of fields, so
 * identity, content and sync state depend on which path an attachment took. Records read from the
 * service carry no file bytes. Uploads send the bytes as base64 text. None of these methods checks
 * for null.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class AttachmentMapping
    {
        /// <summary>
        /// The service's Id becomes AttachmentId. State is forced to Synchronized because the
        /// record came from the service. Data stays unset, since this record has no file bytes.
        /// </summary>
        public static Attachment MapToDomain(this AttachmentGetDto attachment)
        {
            return new Attachment
            {
                AttachmentId = attachment.Id,
                EntityId = attachment.EntityId,
                EntityTypeId = attachment.EntityTypeId,
                OriginalEntityTypeId = attachment.OriginalEntityTypeId,
                Name = attachment.Name,
                Description = attachment.Description,
                FileType = attachment.FileType,
                FileSize = attachment.FileSize,
                Entity = attachment.Entity,
                Date = attachment.Date,
                State = SynchronizationState.Synchronized,
            };
        }

        /// <summary>
        /// Carries Data and State from the DTO. Neither Id nor AttachmentId is copied, so the
        /// result has no identity until the caller assigns one.
        /// </summary>
        public static Attachment MapToDomain(this AttachmentDto attachment)
        {
            return new Attachment
            {
                EntityId = attachment.EntityId,
                EntityTypeId = attachment.EntityTypeId,
                OriginalEntityTypeId = attachment.OriginalEntityTypeId,
                Name = attachment.Name,
                Description = attachment.Description,
                FileType = attachment.FileType,
                FileSize = attachment.FileSize,
                Entity = attachment.Entity,
                Date = attachment.Date,
                Data = attachment.Data,
                State = attachment.State,
            };
        }

        /// <summary>
        /// Copies both Id and AttachmentId, along with Data and State, so all three survive a round
        /// trip back through the DTO.
        /// </summary>
        public static AttachmentDto MapToDto(this Attachment attachment)
        {
            return new AttachmentDto
            {
                Id = attachment.Id,
                AttachmentId = attachment.AttachmentId,
                EntityId = attachment.EntityId,
                EntityTypeId = attachment.EntityTypeId,
                OriginalEntityTypeId = attachment.OriginalEntityTypeId,
                Name = attachment.Name,
                Description = attachment.Description,
                FileType = attachment.FileType,
                FileSize = attachment.FileSize,
                Data = attachment.Data,
                Entity = attachment.Entity,
                Date = attachment.Date,
                State = attachment.State,
            };
        }

        /// <summary>
        /// Fetched Id becomes AttachmentId. Data is left unset and State keeps its default value,
        /// because the fetched record has neither.
        /// </summary>
        public static AttachmentDto MapToDto(this AttachmentGetDto attachment)
        {
            return new AttachmentDto
            {
                AttachmentId = attachment.Id,
                EntityId = attachment.EntityId,
                EntityTypeId = attachment.EntityTypeId,
                OriginalEntityTypeId = attachment.OriginalEntityTypeId,
                Name = attachment.Name,
                Description = attachment.Description,
                FileType = attachment.FileType,
                FileSize = attachment.FileSize,
                Entity = attachment.Entity,
                Date = attachment.Date,
            };
        }

        /// <summary>
        /// Sends AttachmentId as Id and the Guid as text. OriginalEntityTypeId is not sent.
        /// Convert.ToBase64String throws ArgumentNullException when Data is null. For example, the
        /// bytes 1, 2, 3 are sent as "AQID".
        /// </summary>
        public static AttachmentPostDto MapToPostDto(this Attachment attachment)
        {
            return new AttachmentPostDto
            {
                Id = attachment.AttachmentId,
                Guid = attachment.Guid.ToString(),
                EntityId = attachment.EntityId,
                EntityTypeId = attachment.EntityTypeId,
                Name = attachment.Name,
                Description = attachment.Description,
                FileType = attachment.FileType,
                FileSize = attachment.FileSize,
                Data = Convert.ToBase64String(attachment.Data),
                Entity = attachment.Entity,
                Date = attachment.Date,
                State = attachment.State,
            };
        }
    }
}
