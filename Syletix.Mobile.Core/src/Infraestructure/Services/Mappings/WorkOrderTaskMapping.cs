/*
 * Moves work order task data through three stages: server payloads come in through either
 * MapToDomain overload, the result is kept as a flat WorkOrderTask record, and that record goes
 * back out through MapToPostDto for upload or MapToDto for the nested view shape. All members are
 * stateless static extension methods, so calls may come in any order. MapToPostDto hands each
 * child row to that row type's own MapToPostDto extension. MapToDto casts ActivityToDateNumber,
 * ActivityToDateRequiredDate and WorkRequestNumber to non-nullable types, so a record with
 * ActivityToDateId or WorkRequestId set must also hold those values, or the cast throws
 * InvalidOperationException.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using System;
using System.Collections.Generic;
using System.Linq;
using AssetDto = Syletix.Mobile.Core.Infraestructure.Services.Models.AssetDto;
using AssetPostDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Entity.AssetPostDto;
using AttachmentPostDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment.AttachmentPostDto;
using ChecklistDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist.ChecklistDto;
using EntityDto = Syletix.Mobile.Core.Infraestructure.Services.Models.EntityDto;
using EntityPostDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Entity.EntityPostDto;
using EventDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Event.EventDto;
using LayoutDto = Syletix.Mobile.Core.Infraestructure.Services.Models.LayoutDto;
using LayoutPostDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Entity.LayoutPostDto;
using ParameterDto = Syletix.Mobile.Core.Infraestructure.Services.Models.ParameterDto;
using PreventiveDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Preventive.PreventiveDto;
using StaffDto = Syletix.Mobile.Core.Infraestructure.Services.Models.StaffDto;
using SupplyDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Entity.SupplyDto;
using TaskDto = Syletix.Mobile.Core.Infraestructure.Services.Models.Entity.TaskDto;
using TraceableDto = Syletix.Mobile.Core.Infraestructure.Services.Models.TraceableDto;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    /// <summary>
    /// Converts work order tasks between the server shapes (WorkOrderTaskGetDto, WorkOrderTaskDto,
    /// WorkOrderTaskPostDto) and the flat local WorkOrderTask record. Related entities are stored
    /// on the record as separate Id and text columns. They are rebuilt as small nested objects only
    /// when the matching Id is present.
    /// </summary>
    public static class WorkOrderTaskMapping
    {
        /// <summary>
        /// Maps the flat task returned by the server's task endpoint. The Id and text columns are
        /// copied one to one. The record is marked Synchronized because it reflects server state.
        /// UrgencyLevelId, Layout, LayoutId, UpdateLocation, UpdateLayout and AllowSingleAnswer are
        /// not read from this DTO, so they keep their default values.
        /// </summary>
        public static WorkOrderTask MapToDomain(this WorkOrderTaskGetDto workOrderTask)
        {
            // Every value is read directly, with no ?. step, so the only thing that can throw here
            // is a null workOrderTask argument. TaskType comes from the DTO's TaskType rather than
            // TaskTypeId. This overload is the only one that fills MotherTaskId, MotherTask,
            // MotherTaskKey, LowerValue, MediumValue, UpperValue, IsPreviusTask and Instructive.
            // Of these, MapToDto sends back only the bounds and IsPreviusTask, and MapToPostDto
            // sends none of them. Guid is not assigned, so it keeps the value the WorkOrderTask
            // initializer gives it, and MapToPostDto later sends that value as is.
            return new WorkOrderTask
            {
                Id = workOrderTask.Id,
                WorkOrderId = workOrderTask.WorkOrderId,
                ExpectedDate = workOrderTask.ExpectedDate,
                PlannedDate = workOrderTask.PlannedDate,
                RealizationDate = workOrderTask.RealizationDate,
                TaskType = workOrderTask.TaskType,
                ExpectedTime = workOrderTask.ExpectedTime,
                InsumedTime = workOrderTask.InsumedTime,
                FailureId = workOrderTask.FailureId,
                Failure = workOrderTask.Failure,
                AnswerId = workOrderTask.AnswerId,
                Answer = workOrderTask.Answer,
                AreaId = workOrderTask.AreaId,
                Area = workOrderTask.Area,
                ShiftId = workOrderTask.ShiftId,
                Shift = workOrderTask.Shift,
                ProjectId = workOrderTask.ProjectId,
                Project = workOrderTask.Project,
                LaborCost = workOrderTask.LaborCost,
                SupplyCost = workOrderTask.SupplyCost,
                Pending = workOrderTask.Pending,
                Canceled = workOrderTask.Canceled,
                MeasurementValue = workOrderTask.MeasurementValue,
                Details = workOrderTask.Details,
                PreventiveId = workOrderTask.PreventiveId,
                Preventive = workOrderTask.Preventive,
                ActivityToDateId = workOrderTask.ActivityToDateId,
                ActivityToDateNumber = workOrderTask.ActivityToDateNumber,
                ActivityToDateDetails = workOrderTask.ActivityToDateDetails,
                ActivityToDateRequiredDate = workOrderTask.ActivityToDateRequiredDate,
                WorkRequestId = workOrderTask.WorkRequestId,
                WorkRequestNumber = workOrderTask.WorkRequestNumber,
                WorkRequestDetails = workOrderTask.WorkRequestDetails,
                WorkRequestGeneratedDate = workOrderTask.WorkRequestGeneratedDate,
                EventId = workOrderTask.EventId,
                Event = workOrderTask.Event,
                TPMId = workOrderTask.TPMId,
                TPM = workOrderTask.TPM,
                AssetId = workOrderTask.AssetId,
                Asset = workOrderTask.Asset,
                AssetType = workOrderTask.AssetType,
                AssetKey = workOrderTask.AssetKey,
                AssetLayoutId = workOrderTask.AssetLayoutId,
                AssetLayout = workOrderTask.AssetLayout,
                PartId = workOrderTask.PartId,
                Part = workOrderTask.Part,
                PartKey = workOrderTask.PartKey,
                TaskId = workOrderTask.TaskId,
                Task = workOrderTask.Task,
                TaskKey = workOrderTask.TaskKey,
                LowerValue = workOrderTask.LowerValue,
                MediumValue = workOrderTask.MediumValue,
                UpperValue = workOrderTask.UpperValue,
                Order = workOrderTask.Order,
                MotherTaskId = workOrderTask.MotherTaskId,
                MotherTask = workOrderTask.MotherTask,
                MotherTaskKey = workOrderTask.MotherTaskKey,
                MeasurementUnitId = workOrderTask.MeasurementUnitId,
                MeasurementUnit = workOrderTask.MeasurementUnit,
                PetitionerName = workOrderTask.PetitionerName,
                PetitionerLastName = workOrderTask.PetitionerLastName,
                According = workOrderTask.According,
                IsPreviusTask = workOrderTask.IsPreviusTask,
                Instructive = workOrderTask.Instructive,
                TraceableId = workOrderTask.TraceableId,
                Traceable = workOrderTask.Traceable,
                ReferentialCost = workOrderTask.ReferentialCost,
                AssetStop = workOrderTask.AssetStop,
                Latitude = workOrderTask.Latitude,
                Longitude = workOrderTask.Longitude,
                WithAuthorization = workOrderTask.WithAuthorization,
                Authorization = workOrderTask.Authorization,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// Maps a task nested inside a work order payload. The work order Id is passed in, and that
        /// argument is the value stored in WorkOrderId. Optional relations are read with ?. and
        /// become null Id and text pairs. Asset and Asset.Layout are dereferenced
        /// directly. This payload must always carry them, or a NullReferenceException is thrown.
        /// State is not assigned here, so it keeps the value the WorkOrderTask initializer gives
        /// it.
        /// </summary>
        public static WorkOrderTask MapToDomain(this WorkOrderTaskDto workOrderTask, int workOrderId)
        {
            // The petitioner name, the urgency level and the measurement unit are taken from
            // inside the nested WorkRequest, ActivityToDate and Task objects, two levels down. Any
            // null link on the way gives null rather than an exception.
            return new WorkOrderTask()
            {
                Id = workOrderTask.Id,
                WorkOrderId = workOrderId,
                ExpectedDate = workOrderTask.ExpectedDate,
                PlannedDate = workOrderTask.PlannedDate,
                RealizationDate = workOrderTask.RealizationDate,
                TaskType = workOrderTask.TaskTypeId,
                ExpectedTime = workOrderTask.ExpectedTime,
                InsumedTime = workOrderTask.InsumedTime,
                FailureId = workOrderTask.Failure?.Id,
                Failure = workOrderTask.Failure?.Description,
                AnswerId = workOrderTask.Answer?.Id,
                Answer = workOrderTask.Answer?.Description,
                AreaId = workOrderTask.Area?.Id,
                Area = workOrderTask.Area?.Description,
                ShiftId = workOrderTask.Shift?.Id,
                Shift = workOrderTask.Shift?.Description,
                ProjectId = workOrderTask.Project?.Id,
                Project = workOrderTask.Project?.Description,
                LaborCost = workOrderTask.LaborCost,
                SupplyCost = workOrderTask.SupplyCost,
                Pending = workOrderTask.Pending,
                Canceled = workOrderTask.Canceled,
                MeasurementValue = workOrderTask.MeasurementValue,
                Details = workOrderTask.Details,
                PreventiveId = workOrderTask.Preventive?.Id,
                Preventive = workOrderTask.Preventive?.Description,
                ActivityToDateId = workOrderTask.ActivityToDate?.Id,
                ActivityToDateNumber = workOrderTask.ActivityToDate?.Number,
                ActivityToDateDetails = workOrderTask.ActivityToDate?.Details,
                ActivityToDateRequiredDate = workOrderTask.ActivityToDate?.RequiredDate,
                WorkRequestId = workOrderTask.WorkRequest?.Id,
                WorkRequestNumber = workOrderTask.WorkRequest?.Number,
                WorkRequestDetails = workOrderTask.WorkRequest?.Observations,
                WorkRequestGeneratedDate = workOrderTask.WorkRequest?.GenerateDate,
                EventId = workOrderTask.Event?.Id,
                Event = workOrderTask.Event?.Description,
                TPMId = workOrderTask.TPM?.Id,
                TPM = workOrderTask.TPM?.Description,
                AssetId = workOrderTask.Asset.Id,
                Asset = workOrderTask.Asset.Description,
                AssetType = workOrderTask.Asset.TypeDescription,
                AssetKey = workOrderTask.Asset.Key,
                AssetLayoutId = workOrderTask.Asset.Layout.Id,
                AssetLayout = workOrderTask.Asset.Layout.Path,
                PartId = workOrderTask.Part?.Id,
                Part = workOrderTask.Part?.Description,
                PartKey = workOrderTask.Part?.Key,
                TaskId = workOrderTask.Task?.Id,
                Task = workOrderTask.Task?.Description,
                TaskKey = workOrderTask.Task?.Key,
                Order = workOrderTask.Order,
                MeasurementUnitId = workOrderTask.Task?.MeasurementUnit?.Id,
                MeasurementUnit = workOrderTask.Task?.MeasurementUnit?.Description,
                PetitionerName = workOrderTask.WorkRequest?.Staff?.Names,
                PetitionerLastName = workOrderTask.WorkRequest?.Staff?.LastName,
                According = workOrderTask.According,
                TraceableId = workOrderTask.Traceable?.Id,
                Traceable = workOrderTask.Traceable?.Supply?.Description,
                ReferentialCost = workOrderTask.ReferentialCost,
                UrgencyLevelId = workOrderTask.ActivityToDate?.UrgencyLevel?.Id,
                AssetStop = workOrderTask.AssetStop,
                Latitude = workOrderTask.Latitude,
                Longitude = workOrderTask.Longitude,
                UpdateLocation = workOrderTask.UpdateLocation,
                UpdateLayout = workOrderTask.UpdateLayout,
                LayoutId = workOrderTask.Layout?.Id,
                Layout = workOrderTask.Layout?.Path,
                WithAuthorization = workOrderTask.WithAuthorization,
                Authorization = workOrderTask.Authorization,
                AllowSingleAnswer = workOrderTask.Task != null ? workOrderTask.Task.AllowSingleAnswer : false
            };
        }

        /// <summary>
        /// Builds the upload payload for one task together with its child rows. Every collection
        /// argument must be non-null, because Select is called on each one. An empty collection is
        /// sent as an empty list. The Select calls are lazy. The child mappings run when the
        /// payload is enumerated, usually during serialization, so changes made to the source
        /// collections before then are still seen.
        /// </summary>
        public static WorkOrderTaskPostDto MapToPostDto(
            this WorkOrderTask workOrderTask,
            IEnumerable<WorkOrderTaskSupply> supplies,
            IEnumerable<WorkOrderTaskStaff> staffs,
            IEnumerable<WorkOrderTaskSpecialty> specialties,
            IEnumerable<WorkOrderTaskTimeHistory> timeHistory,
            IEnumerable<WorkOrderTaskAnswer> answers,
            IEnumerable<Domain.Attachment> attachments)
        {
            // Related entities are sent by Id only. Descriptions are left out, because the server
            // already holds them. Each nullable Id is cast to int or Guid only after the null test
            // on the same line, so a missing relation becomes a null object and never throws.
            var dto = new WorkOrderTaskPostDto
            {
                Id = workOrderTask.Id,
                Guid = workOrderTask.Guid,
                ExpectedDate = workOrderTask.ExpectedDate?.MapToDateDtoWithTime(),
                PlannedDate = workOrderTask.PlannedDate?.MapToDateDtoWithTime(),
                RealizationDate = workOrderTask.RealizationDate?.MapToDateDtoWithTime(),
                TaskTypeId = workOrderTask.TaskType,
                InsumedTime = workOrderTask.InsumedTime,
                ExpectedTime = workOrderTask.ExpectedTime,
                Failure = workOrderTask.FailureId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.FailureId
                },
                Answers = answers.Select(a => a.MapToPostDto()),
                Area = workOrderTask.AreaId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.AreaId
                },
                Shift = workOrderTask.ShiftId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.ShiftId
                },
                Project = workOrderTask.ProjectId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.ProjectId
                },
                LaborCost = workOrderTask.LaborCost,
                SupplyCost = workOrderTask.SupplyCost,
                Pending = workOrderTask.Pending,
                Canceled = workOrderTask.Canceled,
                MeasurementValue = workOrderTask.MeasurementValue,
                Details = workOrderTask.Details,
                AssetStop = workOrderTask.AssetStop,
                Latitude = workOrderTask.Latitude,
                Longitude = workOrderTask.Longitude,
                Layout = workOrderTask.LayoutId == null ? null : new LayoutPostDto
                {
                    Id = (Guid)workOrderTask.LayoutId
                },
                UpdateLocation = workOrderTask.UpdateLocation,
                UpdateLayout = workOrderTask.UpdateLayout,
                ActivityToDate = workOrderTask.ActivityToDateId == null ? null : new ActivityToDatePostDto
                {
                    Id = (int)workOrderTask.ActivityToDateId,
                    UrgencyLevel = workOrderTask.UrgencyLevelId == null ? null : new EntityPostDto
                    {
                        Id = (int)workOrderTask.UrgencyLevelId
                    }
                },
                WorkRequest = workOrderTask.WorkRequestId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.WorkRequestId
                },
                Asset = new AssetPostDto
                {
                    Id = workOrderTask.AssetId,
                    Layout = workOrderTask.AssetLayoutId
                },
                Part = workOrderTask.PartId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.PartId
                },
                Task = workOrderTask.TaskId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.TaskId
                },
                Traceable = workOrderTask.TraceableId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderTask.TraceableId
                },
                Specialties = specialties.Select(s => s.MapToPostDto()),
                Staffs = staffs.Select(s => s.MapToPostDto()),
                Supplies = supplies.Select(s => s.MapToPostDto()),
                TimeHistory = timeHistory.Select(t => t.MapToPostDto()),
                Attachments = attachments.Select(a => a.MapToPostDto()),
                SyncState = (int)workOrderTask.State
            };
            // The payload is returned without further checks. Validation of required fields, if
            // any, happens elsewhere.
            return dto;
        }

        /// <summary>
        /// Rebuilds the nested WorkOrderTaskDto shape from the flat local record, so it can be
        /// shown or handled the same way as a task that came from the server. This is the reverse
        /// of MapToDomain(WorkOrderTaskDto, int).
        /// </summary>
        public static WorkOrderTaskDto MapToDto(this WorkOrderTask workOrderTask)
        {
            // Each optional relation is rebuilt only when its Id is non-null. A description stored
            // without its Id is not carried over.
            return new WorkOrderTaskDto()
            {
                Id = workOrderTask.Id,
                ExpectedDate = workOrderTask.ExpectedDate,
                PlannedDate = workOrderTask.PlannedDate,
                RealizationDate = workOrderTask.RealizationDate,
                TaskTypeId = workOrderTask.TaskType,
                ExpectedTime = workOrderTask.ExpectedTime,
                InsumedTime = workOrderTask.InsumedTime,
                Failure = workOrderTask.FailureId == null ? null : new ParameterDto
                {
                    Id = (int)workOrderTask.FailureId,
                    Description = workOrderTask.Failure
                },
                Answer = workOrderTask.AnswerId == null ? null : new ParameterDto
                {
                    Id = (int)workOrderTask.AnswerId,
                    Description = workOrderTask.Answer
                },
                Area = workOrderTask.AreaId == null ? null : new ParameterDto
                {
                    Id = (int)workOrderTask.AreaId,
                    Description = workOrderTask.Area
                },
                Shift = workOrderTask.ShiftId == null ? null : new ParameterDto
                {
                    Id = (int)workOrderTask.ShiftId,
                    Description = workOrderTask.Shift
                },
                Project = workOrderTask.ProjectId == null ? null : new ParameterDto
                {
                    Id = (int)workOrderTask.ProjectId,
                    Description = workOrderTask.Project
                },
                LaborCost = workOrderTask.LaborCost,
                SupplyCost = workOrderTask.SupplyCost,
                Pending = workOrderTask.Pending,
                Canceled = workOrderTask.Canceled,
                MeasurementValue = workOrderTask.MeasurementValue,
                Details = workOrderTask.Details,
                Preventive = workOrderTask.PreventiveId == null ? null : new PreventiveDto
                {
                    Id = (int)workOrderTask.PreventiveId,
                    Description = workOrderTask.Preventive
                },
                ActivityToDate = workOrderTask.ActivityToDateId == null ? null : new ActivityToDateDto
                {
                    Id = (int)workOrderTask.ActivityToDateId,
                    Number = (int)workOrderTask.ActivityToDateNumber,
                    Details = workOrderTask.ActivityToDateDetails,
                    RequiredDate = (DateTime)workOrderTask.ActivityToDateRequiredDate
                },
                WorkRequest = workOrderTask.WorkRequestId == null ? null : new WorkRequestDto
                {
                    Id = (int)workOrderTask.WorkRequestId,
                    Number = (int)workOrderTask.WorkRequestNumber,
                    Observations = workOrderTask.WorkRequestDetails,
                    Staff = new StaffDto
                    {
                        Names = workOrderTask.PetitionerName,
                        LastName = workOrderTask.PetitionerLastName,
                        Description = $"{workOrderTask.PetitionerLastName}, {workOrderTask.PetitionerName}"
                    },
                    GenerateDate = (DateTime)(workOrderTask.WorkRequestGeneratedDate == null ? DateTime.MinValue : workOrderTask.WorkRequestGeneratedDate)
                },
                Event = workOrderTask.EventId == null ? null : new EventDto
                {
                    Id = (int)workOrderTask.EventId,
                    Description = workOrderTask.Event
                },
                TPM = workOrderTask.TPMId == null ? null : new ChecklistDto
                {
                    Id = (int)workOrderTask.TPMId,
                    Description = workOrderTask.TPM
                },
                Asset = new AssetDto
                {
                    Id = workOrderTask.AssetId,
                    Key = workOrderTask.AssetKey,
                    Description = workOrderTask.Asset,
                    Type = new ParameterDto
                    {
                        Description = workOrderTask.AssetType
                    },
                    Layout = new LayoutDto
                    {
                        Id = workOrderTask.AssetLayoutId,
                        Path = workOrderTask.AssetLayout
                    }
                },
                Part = workOrderTask.PartId == null ? null : new EntityDto
                {
                    Id = (int)workOrderTask.PartId,
                    Description = workOrderTask.Part,
                    Key = workOrderTask.PartKey
                },
                Task = workOrderTask.TaskId == null ? null : new TaskDto
                {
                    Id = (int)workOrderTask.TaskId,
                    Description = workOrderTask.Task,
                    Key = workOrderTask.TaskKey,
                    Type = new ParameterDto
                    {
                        Id = workOrderTask.TaskType
                    },
                    MeasurementUnit = workOrderTask.MeasurementUnitId == null ? null : new ParameterDto
                    {
                        Id = (int)workOrderTask.MeasurementUnitId,
                        Description = workOrderTask.MeasurementUnit
                    },
                    LowerBound = workOrderTask.LowerValue,
                    MediumBound = workOrderTask.MediumValue,
                    UpperBound = workOrderTask.UpperValue,
                    IsPreviousTask = workOrderTask.IsPreviusTask,
                    AllowSingleAnswer = workOrderTask.AllowSingleAnswer
                },
                Order = workOrderTask.Order,
                According = workOrderTask.According,
                Traceable = workOrderTask.TraceableId == null ? null : new TraceableDto
                {
                    Id = (int)workOrderTask.TraceableId,
                    Supply = new SupplyDto
                    {
                        Description = workOrderTask.Traceable
                    }
                },
                ReferentialCost = workOrderTask.ReferentialCost,
                AssetStop = workOrderTask.AssetStop,
                Latitude = workOrderTask.Latitude,
                Longitude = workOrderTask.Longitude,
                Layout = workOrderTask.LayoutId == null ? null : new LayoutDto
                {
                    Id = (Guid)workOrderTask.LayoutId,
                    Path = workOrderTask.Layout
                },
                UpdateLocation = workOrderTask.UpdateLocation,
                UpdateLayout = workOrderTask.UpdateLayout,
                WithAuthorization = workOrderTask.WithAuthorization,
                Authorization = workOrderTask.Authorization,
                SynchronizationState = workOrderTask.State
            };
        }
    }
}
