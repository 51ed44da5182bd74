/*
 * Converts checklists and their detail rows between several shapes: server GET and POST payloads,
 * the app's ChecklistDto and ChecklistDetailDto view models, and the Checklist and ChecklistDetail
 * domain entities. The methods are stateless extension methods. Domain entities store flat columns
 * such as AssetId, Asset and AssetKey, while the view models nest them in AssetDto, PartDto and
 * TaskDto objects, so each direction either flattens or rebuilds those objects. The domain's
 * Details string holds the checklist observations, whereas the DTOs' Details hold the list of
 * detail rows. Detail collections are built first and passed in, because the checklist-level
 * methods only attach what they are given.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class ChecklistMapping
    {
        #region Get Dto
        /// <summary>
        /// Entities built from a GET payload always start as Synchronized, whatever their earlier
        /// state. The ChecklistDto overload below keeps the view model's own state instead.
        /// Observations is stored in the domain's Details field.
        /// </summary>
        public static Checklist MapToDomain(this ChecklistGetDto checklist)
        {
            return new Checklist()
            {
                Id = checklist.Id,
                Number = checklist.Number,
                TemplateId = checklist.TemplateId,
                Description = checklist.Description,
                CreatedDate = checklist.CreatedDate,
                Month = checklist.Month,
                Year = checklist.Year,
                LayoutId = checklist.LayoutId,
                Details = checklist.Observations,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// Copies a flat server row field for field, and State is forced to Synchronized.
        /// ChecklistId comes from the payload itself, unlike the ChecklistDetailDto overload, which
        /// takes it as an argument.
        /// </summary>
        public static ChecklistDetail MapToDetailDomain(this ChecklistDetailGetDto detail)
        {
            return new ChecklistDetail
            {
                Id = detail.Id,
                ChecklistId = detail.ChecklistId,
                Asset = detail.Asset,
                AssetId = detail.AssetId,
                AssetKey = detail.AssetKey,
                Part = detail.Part,
                PartId = detail.PartId,
                Task = detail.Task,
                TaskId = detail.TaskId,
                AdmitsSupplies = detail.AdmitsSupplies,
                AllowSingleAnswer = detail.AllowSingleAnswer,
                MotherTaskId = detail.MotherTaskId,
                TaskDetails = detail.TaskDetails,
                MeasurementUnit = detail.MeasurementUnit,
                MeasurementUnitId = detail.MeasurementUnitId,
                LowerBound = detail.LowerBound,
                MediumBound = detail.MediumBound,
                UpperBound = detail.UpperBound,
                Order = detail.Order,
                Day = detail.Day,
                MeasurementValue = detail.MeasurementValue,
                Realized = detail.Realized,
                WorkOrderId = detail.WorkOrderId,
                Details = detail.Details,
                State = SynchronizationState.Synchronized
            };
        }

        #endregion

        #region Domain

        /// <summary>
        /// LayoutId is read from the nested Layout when there is one, so a ChecklistDto without a
        /// Layout gives a null LayoutId. This mirrors MapToDto, which rebuilds Layout from
        /// LayoutId.
        /// </summary>
        public static Checklist MapToDomain(this ChecklistDto checklist)
        {
            return new Checklist()
            {
                Id = checklist.Id,
                Number = checklist.Number,
                TemplateId = checklist.TemplateId,
                Description = checklist.Description,
                CreatedDate = checklist.CreatedDate,
                Month = checklist.Month,
                Year = checklist.Year,
                LayoutId = checklist.Layout?.Id,
                Details = checklist.Observations,
                State = checklist.SynchronizationState
            };
        }

        /// <summary>
        /// Flattens the nested view model into one row. Asset, Part and Task are dereferenced
        /// directly and must be non-null. MotherTask, WorkOrder and the task's MeasurementUnit are
        /// optional and map to null ids and descriptions. Measurement bounds and the supply and
        /// single-answer flags come from the Task object. checklistId sets the parent link, since
        /// the view model row does not supply one here.
        /// </summary>
        public static ChecklistDetail MapToDetailDomain(this ChecklistDetailDto detail, int checklistId)
        {
            return new ChecklistDetail
            {
                Id = detail.Id,
                ChecklistId = checklistId,
                Asset = detail.Asset.Description,
                AssetId = detail.Asset.Id,
                AssetKey = detail.Asset.Key,
                Part = detail.Part.Description,
                PartId = detail.Part.Id,
                Task = detail.Task.Description,
                TaskId = detail.Task.Id,
                AdmitsSupplies = detail.Task.AdmitsSupplies,
                AllowSingleAnswer = detail.Task.AllowSingleAnswer,
                MotherTaskId = detail.Task.MotherTask?.Id,
                Order = detail.Order,
                Details = detail.Details,
                TaskDetails = detail.Task.Details,
                Day = detail.Day,
                WorkOrderId = detail.WorkOrder?.Id,
                MeasurementUnitId = detail.Task.MeasurementUnit?.Id,
                MeasurementUnit = detail.Task.MeasurementUnit?.Description,
                LowerBound = detail.Task.LowerBound,
                MediumBound = detail.Task.MediumBound,
                UpperBound = detail.Task.UpperBound,
                MeasurementValue = detail.MeasurementValue,
                Realized = detail.Realized,
                State = detail.SynchronizationState
            };
        }
        #endregion

        #region Post Dto

        /// <summary>
        /// Wraps already-built detail post DTOs, for example from MapToDetailPostDto, into the
        /// upload payload. Number, Description and CreatedDate are not sent, and State is sent as
        /// its integer enum value.
        /// </summary>
        public static ChecklistPostDto MapToPostDto(this Checklist checklist, IEnumerable<ChecklistDetailPostDto> details)
        {
            return new ChecklistPostDto
            {
                Id = checklist.Id,
                Year = checklist.Year,
                Month = checklist.Month,
                TemplateId = checklist.TemplateId,
                Layout = checklist.LayoutId,
                Details = details,
                SyncState = (int)checklist.State
            };
        }

        /// <summary>
        /// Asset and Part are sent by id only, and Task by id plus AdmitsSupplies. Realized is read
        /// through .Value, so it must hold a value before a detail is posted. answers and supplies
        /// must not be null, because Select throws ArgumentNullException on a null source. The
        /// projections are deferred and only run when the payload is enumerated, for example during
        /// serialization.
        /// </summary>
        public static ChecklistDetailPostDto MapToDetailPostDto(this ChecklistDetail detail, IEnumerable<ChecklistDetailAnswer> answers, IEnumerable<ChecklistSupply> supplies)
        {
            return new ChecklistDetailPostDto
            {
                Id = detail.Id,
                Asset = new EntityPostDto(detail.AssetId),
                Part = new EntityPostDto(detail.PartId),
                Task = new Models.Entity.TaskPostDto
                {
                    Id = detail.TaskId,
                    AdmitsSupplies = detail.AdmitsSupplies
                },
                Day = detail.Day,
                Order = detail.Order,
                Realized = detail.Realized.Value,
                MeasurementValue = detail.MeasurementValue,
                Details = detail.Details,
                Answers = answers.Select(a => new EntityPostDto(a.AnswerId)),
                Supplies = supplies.Select(s => new ChecklistSupplyPostDto
                {
                    Supply = new SupplyPostDto
                    {
                        Id = s.SupplyId,
                        IsTool = s.IsTool
                    },
                    Consumed = s.Consumed,
                    Necessary = s.Necessary,
                    Cost = s.Cost
                })
            };
        }
        #endregion

        #region List Dto

        /// <summary>
        /// Any exception while building the view model is caught and null is returned, so callers
        /// must handle a null result. Observations gets the domain's Details text, and Details gets
        /// the supplied rows. Layout is rebuilt holding only its Id: LayoutId 7 gives Layout { Id =
        /// 7 }, and a null LayoutId gives a null Layout.
        /// </summary>
        public static ChecklistDto MapToDto(this Checklist checklist, IList<ChecklistDetailDto> details)
        {
            try
            {
                return new ChecklistDto()
                {
                    Id = checklist.Id,
                    Number = checklist.Number,
                    Month = checklist.Month,
                    Year = checklist.Year,
                    Description = checklist.Description,
                    TemplateId = checklist.TemplateId,
                    CreatedDate = checklist.CreatedDate,
                    Observations = checklist.Details,
                    Details = details,
                    Layout = checklist.LayoutId is null ? null : new LayoutDto { Id = checklist.LayoutId.Value },
                    SynchronizationState = checklist.State
                };
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region ListItem
        /// <summary>
        /// Builds the lightweight list row, leaving out the template, the layout and the detail
        /// rows.
        /// </summary>
        public static ChecklistListItem MapToListItem(this Checklist checklist)
        {
            return new ChecklistListItem
            {
                Id = checklist.Id,
                Number = checklist.Number,
                CreatedDate = checklist.CreatedDate,
                Year = checklist.Year,
                Month = checklist.Month,
                Description = checklist.Description,
                Details = checklist.Details,
                SynchronizationState = checklist.State
            };
        }

        /// <summary>
        /// Rebuilds the nested view model from a flat row, creating each nested object only when
        /// its id is present. For example, MeasurementUnitId 5 with MeasurementUnit "kg" gives
        /// ParameterDto { Id = 5, Description = "kg" }, but a null id gives a null MeasurementUnit
        /// even if the description is set. MotherTask and WorkOrder carry only their Id. Omitting
        /// answers or supplies leaves Answers or Supplies null rather than empty, and both
        /// projections are deferred until enumerated.
        /// </summary>
        public static ChecklistDetailDto MapToDetailDto(this ChecklistDetail detail, IEnumerable<ChecklistDetailAnswer> answers = null, IEnumerable<ChecklistSupply> supplies = null)
        {
            return new ChecklistDetailDto
            {
                Id = detail.Id,
                Asset = new AssetDto
                {
                    Id = detail.AssetId,
                    Description = detail.Asset,
                    Key = detail.AssetKey,
                },
                Part = new Models.Entity.PartDto
                {
                    Id = detail.PartId,
                    Description = detail.Part
                },
                Task = new Models.Entity.TaskDto
                {
                    Id = detail.TaskId,
                    Description = detail.Task,
                    MeasurementUnit = detail.MeasurementUnitId != null ? new ParameterDto
                    {
                        Id = detail.MeasurementUnitId.Value,
                        Description = detail.MeasurementUnit,
                    } : null,
                    LowerBound = detail.LowerBound,
                    MediumBound = detail.MediumBound,
                    UpperBound = detail.UpperBound,
                    AdmitsSupplies = detail.AdmitsSupplies,
                    AllowSingleAnswer = detail.AllowSingleAnswer,
                    MotherTask = detail.MotherTaskId != null ? new Models.Entity.TaskDto { Id = detail.MotherTaskId.Value } : null,
                    Details = detail.TaskDetails
                },
                Day = detail.Day,
                MeasurementValue = detail.MeasurementValue,
                Order = detail.Order,
                Details= detail.Details,
                Realized = detail.Realized,
                WorkOrder = detail.WorkOrderId != null ? new Models.WorkOrder.WorkOrderDto { Id = detail.WorkOrderId.Value } : null,
                Answers = answers == null ? null : answers.Select(a => new ParameterDto { Id = a.AnswerId, Description = a.Answer }),
                Supplies = supplies == null ? null : supplies.Select(s => new Models.Checklist.ChecklistSupplyDto
                {
                    Supply = new SupplyDto
                    {
                        Id = s.SupplyId,
                        Description = s.Supply,
                        IsTool = s.IsTool,
                        Type = new ParameterDto { Id = s.TypeId, Description = s.Type }
                    },
                    Necessary = s.Necessary,
                    Consumed = s.Consumed,
                    Cost = s.Cost
                }),
                SynchronizationState = detail.State
            };
        }
        #endregion
    }
}
