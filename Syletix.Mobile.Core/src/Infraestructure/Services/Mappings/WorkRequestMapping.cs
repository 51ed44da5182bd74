/*
 * Extension methods convert a work request between the server's get DTO, the local WorkRequest
 * entity, the post DTO sent back to the server, and the UI's WorkRequestDto and list item. The
 * entity keeps related records as flat id and description fields, while the DTOs nest them in
 * small objects. Each mapper either flattens those objects or rebuilds them, turning a null id
 * into a null nested object. Every mapper returns null for a null input. Entities built from
 * server data are marked Synchronized, and the post DTO carries the entity's current state as an
 * integer.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using WorkRequestDto = Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest.WorkRequestDto;
using WorkRequestGetDto = Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest.WorkRequestGetDto;
using WorkRequestListItem = Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest.WorkRequestListItem;
using WorkRequestPostDto = Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest.WorkRequestPostDto;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkRequestMapping
    {
        /// <summary>
        /// Builds the local entity from a server record and sets State to Synchronized because the
        /// data came from the server. Guid and GenerateWorkOrderId are not assigned here, so they
        /// keep their type defaults.
        /// </summary>
        public static WorkRequest MapToDomain(this WorkRequestGetDto workRequest)
        {
            if (workRequest == null)
            {
                return null;
            }

            // CommentsSolution arrives as a sequence of strings and is joined with
            // Environment.NewLine into one text; for example, "a" and "b" become "a", a line
            // break, then "b". A null sequence makes string.Join throw ArgumentNullException.
            return new WorkRequest
            {
                Id = workRequest.Id,
                Number = workRequest.Number,
                GenerateDate = workRequest.GenerationDate,
                RequiredDate = workRequest.RequiredDate,
                UrgencyLevelId = workRequest.UrgencyLevelId,
                UrgencyLevel = workRequest.UrgencyLevel,
                Observations = workRequest.Observations,
                WorkOrderId = workRequest.WorkOrderId,
                Authorize = workRequest.Authorize,
                Parameter1Urgency = workRequest.Parameter1Urgency,
                Parameter3Urgency = workRequest.Parameter3Urgency,
                ProjectId = workRequest.ProjectId,
                Project = workRequest.Project,
                AssetId = workRequest.AssetId,
                Asset = workRequest.Asset,
                AssetRecordReadings = workRequest.AssetRecordReadings,
                CreatedDate = workRequest.CreatedDate,
                DeletedDate = workRequest.DeletedDate,
                IsDeleted = workRequest.IsDeleted,
                LayoutId = workRequest.LayoutId,
                AttendantId = workRequest.AttendantId,
                AttendantLastName = workRequest.AttendantLastName,
                AttendantName = workRequest.AttendantName,
                StaffId = workRequest.StaffId,
                StaffName = workRequest.StaffName,
                StaffLastname = workRequest.StaffLastname,
                UserId = workRequest.UserId,
                ReadingId = workRequest.ReadingId,
                Reading = workRequest.Reading,
                CategoryId = workRequest.CategoryId,
                AssociatedVoucherType = workRequest.AssociatedVoucherType,
                CommentsSolution = string.Join(Environment.NewLine, workRequest.CommentsSolution),
                AssetStop = workRequest.AssetStop,
                CanCreateWorkOrder = workRequest.CanCreateWorkOrder,
                CanAuthorize = workRequest.CanAuthorize,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// Builds the upload payload. Related records are sent as id-only objects, except Asset,
        /// which also carries its description. StaffId is sent as Petitioner. Dates pass through
        /// MapToDateDtoWithTime, and RequiredDate stays null when unset. The Guid is sent in string
        /// form. attachments and customFields are used with Select directly, so they must not be
        /// null, while generateWO may be null and then gives no GenerateWorkOrder.
        /// </summary>
        public static WorkRequestPostDto MapToPostDto(this WorkRequest workRequest,
            IEnumerable<CustomField> customFields, IEnumerable<Attachment> attachments, GenerateWorkOrder generateWO)
        {
            if (workRequest == null)
            {
                return null;
            }

            // Attachments and CustomFields are deferred LINQ Select results. Their MapToPostDto
            // calls therefore run when the payload is enumerated, for example during
            // serialization, not when this method returns.
            return new WorkRequestPostDto
            {
                Id = workRequest.Id,
                Number = workRequest.Number,
                SyncState = (int)workRequest.State,
                CreatedDate = workRequest.CreatedDate.MapToDateDtoWithTime(),
                GeneratedDate = workRequest.GenerateDate.MapToDateDtoWithTime(),
                RequiredDate = workRequest.RequiredDate?.MapToDateDtoWithTime(),
                UrgencyLevel = workRequest.UrgencyLevelId == null
                    ? null
                    : new EntityPostDto
                    {
                        Id = workRequest.UrgencyLevelId.Value,
                    },
                Observations = workRequest.Observations,
                WorkOrderId = workRequest.WorkOrderId,
                Project = workRequest.ProjectId == null
                    ? null
                    : new EntityPostDto
                    {
                        Id = workRequest.ProjectId.Value,
                    },
                Asset = new AssetPostDto
                {
                    Id = workRequest.AssetId,
                    Description = workRequest.Asset,
                },

                Petitioner = new EntityPostDto
                {
                    Id = workRequest.StaffId,
                },
                
                Attendant = workRequest.AttendantId == null
                    ? null
                    : new EntityPostDto
                    {
                        Id = workRequest.AttendantId.Value,
                    },
                GUID = workRequest.Guid.ToString(),
                Layout = workRequest.LayoutId == null
                    ? null
                    : new LayoutPostDto
                    {
                        Id = workRequest.LayoutId.Value,
                    },
                Reading = workRequest.Reading,
                Authorize = workRequest.Authorize,
                AssetStop = workRequest.AssetStop,
                Category = workRequest.CategoryId == null
                    ? null
                    : new CategoryPostDto
                    {
                        Id = workRequest.CategoryId.Value,
                    },
                Attachments = attachments.Select(x => x.MapToPostDto()),
                CustomFields = customFields.Select(c => c.MapToPostDto()),
                GenerateWorkOrder = generateWO != null ? generateWO.MapToDto() : null
            };
        }

        /// <summary>
        /// Builds the UI model. Attachments, custom fields and category are supplied by the caller
        /// because the entity keeps only CategoryId. Staff is always created, and Attendant only
        /// when AttendantId is set. Each staff description is built as last name, comma, space,
        /// name: LastName "L" and Names "N" give "L, N". A null part concatenates as empty, so a
        /// missing last name gives ", N".
        /// </summary>
        public static WorkRequestDto MapToDto(this WorkRequest workRequest, IList<AttachmentDto> attachments,
            IList<CustomFieldDto> customFields, CategoryDto category)
        {
            if (workRequest == null)
            {
                return null;
            }

            // UrgencyLevel and Project nest their id with the stored description, and Layout gets
            // only its id. The associated voucher is rebuilt from its type code alone, placed in
            // the type's Parameter1, and a null or empty code yields no voucher.
            return new WorkRequestDto
            {
                Id = workRequest.Id,
                Number = workRequest.Number,
                GenerateDate = workRequest.GenerateDate,
                RequiredDate = workRequest.RequiredDate,
                UrgencyLevel = workRequest.UrgencyLevelId == null
                    ? null
                    : new ParameterDto
                    {
                        Id = workRequest.UrgencyLevelId.Value,
                        Description = workRequest.UrgencyLevel
                    },
                Observations = workRequest.Observations,
                WorkOrderId = workRequest.WorkOrderId,
                Authorize = workRequest.Authorize,
                Project = workRequest.ProjectId == null
                    ? null
                    : new ParameterDto
                    {
                        Id = workRequest.ProjectId.Value,
                        Description = workRequest.Project
                    },
                Asset = new AssetDto
                {
                    Id = workRequest.AssetId,
                    Description = workRequest.Asset,
                    RecordReadings = workRequest.AssetRecordReadings
                },
                CreatedDate = workRequest.CreatedDate,
                DeletedDate = workRequest.DeletedDate,
                IsDeleted = workRequest.IsDeleted,
                Layout = workRequest.LayoutId == null
                    ? null
                    : new LayoutDto
                    {
                        Id = workRequest.LayoutId.Value,
                    },
                Attendant = workRequest.AttendantId == null
                    ? null
                    : new StaffDto
                    {
                        Id = workRequest.AttendantId.Value,
                        LastName = workRequest.AttendantLastName,
                        Names = workRequest.AttendantName,
                        Description = workRequest.AttendantLastName + ", " + workRequest.AttendantName
                    },
                Staff = new StaffDto
                {
                    Id = workRequest.StaffId,
                    LastName = workRequest.StaffLastname,
                    Names = workRequest.StaffName,
                    Description = workRequest.StaffLastname + ", " + workRequest.StaffName
                },
                UserId = workRequest.UserId,
                ReadingId = workRequest.ReadingId,
                Reading = workRequest.Reading,
                Category = category,
                AssociatedVoucher = string.IsNullOrEmpty(workRequest.AssociatedVoucherType)
                    ? null
                    : new VoucherDto
                    {
                        Type = new ParameterDto
                        {
                            Parameter1 = workRequest.AssociatedVoucherType,
                        },
                        
                    },
                CanCreateWorkOrder = workRequest.CanCreateWorkOrder,
                CommentsSolution = workRequest.CommentsSolution,
                AssetStop = workRequest.AssetStop,
                Attachments = attachments,
                CustomFields = customFields,
                CanAuthorize = workRequest.CanAuthorize
            };
        }

        /// <summary>
        /// Flattens the entity into a list row. ToAuthorize is true only when the user can
        /// authorize and the request has neither an Authorize value nor a work order. For example,
        /// CanAuthorize true with Authorize null and WorkOrderId 12 gives false. The row's
        /// CreatedDate is taken from GenerateDate rather than the entity's CreatedDate, and
        /// Requester uses the same "last name, name" format as the staff description.
        /// </summary>
        public static WorkRequestListItem MapToListItem(this WorkRequest workRequest)
        {
            if (workRequest == null) return null;
            
            return new WorkRequestListItem
            {
                Id = workRequest.Id,
                Guid = workRequest.Guid,
                UrgencyLevel = workRequest.UrgencyLevel,
                RequiredDate = workRequest.RequiredDate,
                Asset = workRequest.Asset,
                Details = workRequest.Observations,
                Number = workRequest.Number,
                CanCreateWorkOrder = workRequest.CanCreateWorkOrder,
                CreatedDate = workRequest.GenerateDate,
                ToAuthorize = workRequest.CanAuthorize && workRequest.Authorize == null && workRequest.WorkOrderId == null,
                AttendantId = workRequest.AttendantId,
                Requester = workRequest.StaffLastname + ", "+ workRequest.StaffName,
                WorkOrderId = workRequest.WorkOrderId,
                GenerateWorkOrderId = workRequest.GenerateWorkOrderId,
                AssociatedVoucherType = workRequest.AssociatedVoucherType,
                SynchronizationState = workRequest.State,
            };
        }

        /// <summary>
        /// Rebuilds an entity from the UI model. Asset and Staff are dereferenced without null
        /// checks, so both must be set. The other nested objects may be null and then give null
        /// fields. State, Guid, GenerateWorkOrderId and Parameter3Urgency are not assigned, so a
        /// caller that needs them on the result has to copy them over. Category and voucher keep
        /// only their id and type code.
        /// </summary>
        public static WorkRequest MapToDomain(this WorkRequestDto workRequest)
        {
            if (workRequest == null)
            {
                return null;
            }

            return new WorkRequest
            {
                Id = workRequest.Id,
                Number = workRequest.Number,
                GenerateDate = workRequest.GenerateDate,
                RequiredDate = workRequest.RequiredDate,
                UrgencyLevelId = workRequest.UrgencyLevel?.Id,
                UrgencyLevel = workRequest.UrgencyLevel?.Description,
                Observations = workRequest.Observations,
                WorkOrderId = workRequest.WorkOrderId,
                Authorize = workRequest.Authorize,
                Parameter1Urgency = workRequest.UrgencyLevel?.Parameter1,
                ProjectId = workRequest.Project?.Id,
                Project = workRequest.Project?.Description,
                AssetId = workRequest.Asset.Id,
                Asset = workRequest.Asset.Description,
                AssetRecordReadings = workRequest.Asset.RecordReadings,
                CreatedDate = workRequest.CreatedDate,
                DeletedDate = workRequest.DeletedDate,
                IsDeleted = workRequest.IsDeleted,
                LayoutId = workRequest.Layout?.Id,
                AttendantId = workRequest.Attendant?.Id,
                AttendantLastName = workRequest.Attendant?.LastName,
                AttendantName = workRequest.Attendant?.Names,
                StaffId = workRequest.Staff.Id,
                StaffName = workRequest.Staff.Names,
                StaffLastname = workRequest.Staff.LastName,
                UserId = workRequest.UserId,
                ReadingId = workRequest.ReadingId,
                Reading = workRequest.Reading,
                CategoryId = workRequest.Category?.Id,
                AssociatedVoucherType = workRequest.AssociatedVoucher?.Type?.Parameter1,
                CommentsSolution = workRequest.CommentsSolution,
                AssetStop = workRequest.AssetStop,
                CanCreateWorkOrder = workRequest.CanCreateWorkOrder,
                CanAuthorize = workRequest.CanAuthorize
            };
        }
    }
}
