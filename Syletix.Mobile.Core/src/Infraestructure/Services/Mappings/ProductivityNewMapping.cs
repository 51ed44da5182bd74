/*
 * Moves productivity records between three shapes: the server's flat GetDto, the local
 * ProductivityNew entity, which stores each lookup as an id plus its text, and the nested DTOs
 * used by screens and uploads. Records read from the server are marked Synchronized. Records built
 * from a screen DTO keep the default state, so the caller sets their status before MapToPostDto
 * copies State into SyncState. Details are held in a separate list of ProductivityNewDetail rows
 * and are joined only when posting, while MapToDto takes assets that the caller has already
 * converted.
 */
using System.Collections.Generic;
using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class ProductivityNewMapping
    {
        /// <summary>
        /// Copies the server record field for field and sets State to Synchronized, because this
        /// data comes straight from the server.
        /// </summary>
        public static ProductivityNew MapToDomain(this ProductivityNewGetDto productivityNew)
        {
            if (productivityNew == null)
            {
                return null;
            }

            return new ProductivityNew
            {
                Id = productivityNew.Id,
                Number = productivityNew.Number,
                CreatedDate = productivityNew.CreatedDate,
                FailureId = productivityNew.FailureId,
                Failure = productivityNew.Failure,
                InactivityTime = productivityNew.InactivityTime,
                InformantId = productivityNew.InformantId,
                InformantName = productivityNew.InformantName,
                InformantLastName = productivityNew.InformantLastName,
                MovementId = productivityNew.MovementId,
                Movement = productivityNew.Movement,
                StopReasonId = productivityNew.StopReasonId,
                StopReason = productivityNew.StopReason,
                TimeCodeId = productivityNew.TimeCodeId,
                TimeCode = productivityNew.TimeCode,
                WorkOrderId = productivityNew.WorkOrderId,
                WorkOrderNumber = productivityNew.WorkOrderNumber,
                Observations = productivityNew.Observations,
                State = SynchronizationState.Synchronized,
            };
        }

        /// <summary>
        /// Flattens the screen DTO. Each optional lookup (Failure, Movement, StopReason, TimeCode,
        /// WorkOrder) is read with ?., so a missing one yields a null id and null text. Informant
        /// is read directly and must be non-null. State is not set here and stays at its default.
        /// </summary>
        public static ProductivityNew MapToDomain(this ProductivityNewDto productivityNew)
        {
            if (productivityNew == null)
            {
                return null;
            }

            return new ProductivityNew
            {
                Id = productivityNew.Id,
                Number = productivityNew.Number,
                CreatedDate = productivityNew.CreatedDate,
                FailureId = productivityNew.Failure?.Id,
                Failure = productivityNew.Failure?.Description,
                InactivityTime = productivityNew.InactivityTime,
                InformantId = productivityNew.Informant.Id,
                InformantLastName = productivityNew.Informant.LastName,
                InformantName = productivityNew.Informant.Names,
                MovementId = productivityNew.Movement?.Id,
                Movement = productivityNew.Movement?.Description,
                StopReasonId = productivityNew.StopReason?.Id,
                StopReason = productivityNew.StopReason?.Description,
                TimeCodeId = productivityNew.TimeCode?.Id,
                TimeCode = productivityNew.TimeCode?.Description,
                WorkOrderId = productivityNew.WorkOrder?.Id,
                WorkOrderNumber = productivityNew.WorkOrder?.Number,
                Observations = productivityNew.Observations,
            };
        }

        /// <summary>
        /// Builds the upload body. Each optional lookup becomes an EntityPostDto holding only its
        /// id, or null when the id is absent, so no lookup descriptions go into this body.
        /// CreatedDate goes through MapToDateDtoWithTime. details must be non-null, since Select
        /// throws ArgumentNullException on a null source.
        /// </summary>
        public static ProductivityNewPostDto MapToPostDto(this ProductivityNew productivityNew, List<ProductivityNewDetail> details)
        {
            if (productivityNew == null)
            {
                return null;
            }

            return new ProductivityNewPostDto
            {
                Id = productivityNew.Id,
                Number = productivityNew.Number,
                CreatedDate = productivityNew.CreatedDate.MapToDateDtoWithTime(),
                Failure = productivityNew.FailureId != null ? new EntityPostDto { Id = productivityNew.FailureId.Value } : null ,
                Informant = new EntityPostDto { Id = productivityNew.InformantId },
                Movement = productivityNew.MovementId != null ? new EntityPostDto { Id = productivityNew.MovementId.Value } : null,
                StopReason = productivityNew.StopReasonId != null ? new EntityPostDto { Id = productivityNew.StopReasonId.Value } : null,
                InactivityTime = productivityNew.InactivityTime,
                TimeCode = productivityNew.TimeCodeId != null ? new EntityPostDto { Id = productivityNew.TimeCodeId.Value } : null,
                Details = details.Select(x =>
                {
                    // Select is deferred, so Details is a lazy sequence over the caller's list:
                    // asset ids are projected only when the body is enumerated, for example during
                    // serialization, and changes made to the list before then show up. Detail rows
                    // with asset ids 5, 8 and 8 give Details [{Id=5},{Id=8},{Id=8}], because
                    // duplicates are kept.
                    return new EntityPostDto { Id = x.AssetId };
                }),
                Observations = productivityNew.Observations,
                WorkOrderId = productivityNew.WorkOrderId,
                SyncState = (int)productivityNew.State,
            };
        }

        /// <summary>
        /// Converts one detail row from the server and marks it Synchronized; detail is read
        /// without a null check, so it must be non-null.
        /// </summary>
        public static ProductivityNewDetail MapToDetailDomain(this ProductivityNewDetailGetDto detail)
        {

            return new ProductivityNewDetail
            {
                ProductivityNewId = detail.ProductivityId,
                AssetId = detail.AssetId,
                Asset = detail.Asset,
                State = SynchronizationState.Synchronized,
            };
        }

        /// <summary>
        /// Produces the lighter list row and copies the entity's State into SynchronizationState;
        /// Failure, WorkOrder and Observations are not carried over.
        /// </summary>
        public static ProductivityNewListItem MapToListItem (this ProductivityNew productivityNew)
        {
            if (productivityNew == null)
            {
                return null;
            }

            return new ProductivityNewListItem
            {
                Id = productivityNew.Id,
                Number = productivityNew.Number,
                CreatedDate = productivityNew.CreatedDate,
                StopReasonId = productivityNew.StopReasonId,
                StopReason = productivityNew.StopReason,
                MovementId = productivityNew.MovementId,
                Movement = productivityNew.Movement,
                TimeCodeId = productivityNew.TimeCodeId,
                TimeCode = productivityNew.TimeCode,
                InactivityTime = productivityNew.InactivityTime,
                InformantId = productivityNew.InformantId,
                InformantName = productivityNew.InformantName,
                InformantLastName = productivityNew.InformantLastName,
                SynchronizationState = productivityNew.State,
            };
        }

        /// <summary>
        /// Rebuilds the nested screen DTO, which reverses the ProductivityNewDto overload of
        /// MapToDomain: a lookup with a null id becomes a null ParameterDto, and otherwise the id
        /// is paired again with its stored text. assets is attached as given.
        /// </summary>
        public static ProductivityNewDto MapToDto(this ProductivityNew productivityNew, List<AssetDto> assets)
        {
            if (productivityNew == null)
            {
                return null;
            }

            // Informant.Description is formatted as "LastName, Names": LastName "L" and Names "N"
            // give "L, N", and with both null the result is ", ". WorkOrderNumber is read with
            // .Value whenever WorkOrderId is set, so a record with a work order id but no number
            // throws InvalidOperationException.
            return new ProductivityNewDto
            {
                Id = productivityNew.Id,
                Number = productivityNew.Number,
                CreatedDate = productivityNew.CreatedDate,
                StopReason = productivityNew.StopReasonId != null ? new ParameterDto { Id = productivityNew.StopReasonId.Value, Description = productivityNew.StopReason } : null,
                Movement = productivityNew.MovementId != null ? new ParameterDto { Id = productivityNew.MovementId.Value, Description = productivityNew.Movement } : null,
                TimeCode = productivityNew.TimeCodeId != null ? new ParameterDto { Id = productivityNew.TimeCodeId.Value, Description = productivityNew.TimeCode } : null,
                Informant = new StaffDto { Id = productivityNew.InformantId, 
                    Names = productivityNew.InformantName, 
                    LastName = productivityNew.InformantLastName, 
                    Description = productivityNew.InformantLastName + ", " + productivityNew.InformantName,
                },
                Failure = productivityNew.FailureId != null ? new ParameterDto { Id = productivityNew.FailureId.Value, Description = productivityNew.Failure } : null,
                InactivityTime = productivityNew.InactivityTime,
                WorkOrder = productivityNew.WorkOrderId != null ? new Models.WorkOrder.WorkOrderDto { Id = productivityNew.WorkOrderId.Value, Number = productivityNew.WorkOrderNumber.Value } : null,
                Observations = productivityNew.Observations,
                Assets = assets,

            };
        }
    }
}
