/*
 * Work request record that takes part in attachments through IAttachableEntityDto, holding staff,
 * asset, layout, parameter-based urgency and project, category, voucher and custom fields, plus
 * flags for editing and authorization.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using System;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest
{
    public class WorkRequestDto : IAttachableEntityDto
    {
        public int Id { get; set; }

        public int Number { get; set; }


        public StaffDto Attendant { get; set; }

        public StaffDto Staff { get; set; }

        public DateTime GenerateDate { get; set; }
        public DateTime? RequiredDate { get; set; }

        public DateTime CreatedDate { get; set; }
        public DateTime? DeletedDate { get; set; }

        public AssetDto Asset { get; set; }

        public ParameterDto UrgencyLevel { get; set; }

        public string Observations { get; set; }

        public int? WorkOrderId { get; set; }

        public LayoutDto Layout { get; set; }

        /// <summary>
        /// EntityId has no storage of its own; it always returns Id, so it changes whenever Id is
        /// set.
        /// </summary>
        public int EntityId => Id;

        public int UserId { get; set; }

        /// <summary>
        /// Authorize is a nullable bool, so unset, true and false are three distinct states.
        /// </summary>
        public bool? Authorize { get; set; }

        public bool CanEditDetails { get; set; }

        public bool CanEdit { get; set; }

        public bool IsNew { get; set; }

        public bool FromAuthorizationList { get; set; }

        public bool CanAuthorize { get; set; }

        /// <summary>
        /// Attachments starts as an empty list, so adding to it needs no null check unless
        /// something assigns null.
        /// </summary>
        public IList<AttachmentDto> Attachments { get; set; } = new List<AttachmentDto>();

        /// <summary>
        /// AttachableEntityType is get-only and fixed at AttachmentTypeId.WorkRequest for every
        /// instance.
        /// </summary>
        public AttachmentTypeId AttachableEntityType { get; }
            = AttachmentTypeId.WorkRequest;

        public ParameterDto Project { get; set; }

        public bool IsDeleted { get; set; }

        public int? ReadingId { get; set; }

        public double? Reading { get; set; }

        public string CommentsSolution { get; set; }

        public bool AssetStop { get; set; }

        public bool? CanCreateWorkOrder { get; set; }

        public Category.CategoryDto Category { get; set; }

        public Voucher.VoucherDto AssociatedVoucher { get; set; }

        public IList<CustomField.CustomFieldDto> CustomFields { get; set; }
    }
}
