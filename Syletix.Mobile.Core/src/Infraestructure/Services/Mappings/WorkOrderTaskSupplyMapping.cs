/*
 * Converts supplies and tools used by a work-order task between the shared resource GET DTO, the
 * domain WorkOrderTaskSupply, a POST DTO and a Dto that nests a SupplyDto with its type. When
 * loading from the GET DTO, IsTool decides how Necessary is filled, and a missing cost or flag
 * becomes zero or false. The other mappings copy fields across and regroup them. Only the id,
 * supply id, IsTool, quantities, cost, warehouse and location go into the POST DTO.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderTaskSupplyMapping
    {
        /// <summary>
        /// Id, EntityId, IsTool and TypeId are read through .Value and must be present. For tools,
        /// the needed quantity comes from Amount and NecessaryOriginal is 0; otherwise both come
        /// from Necessary. Example: a tool with Amount 3 gives Necessary 3 and NecessaryOriginal 0.
        /// A non-tool with Necessary 5 gives 5 and 5, and one with a null Necessary gives 0 and 0.
        /// </summary>
        public static WorkOrderTaskSupply MapToDomain(this WorkOrderTaskResourceGetDto supply)
        {
            return new WorkOrderTaskSupply
            {
                ResourceId = supply.Id.Value,
                WorkOrderTaskId = supply.WorkOrderTaskId,
                SupplyId = supply.EntityId.Value,
                Supply = supply.Entity,
                IsTool = supply.IsTool.Value,
                Necessary = supply.IsTool.Value ? supply.Amount.GetValueOrDefault() : supply.Necessary.GetValueOrDefault(),
                NecessaryOriginal = supply.IsTool.Value ? 0 : supply.Necessary.GetValueOrDefault(),
                Consumed = supply.Consumed,
                Cost = supply.Cost == null ? 0 : supply.Cost.Value,
                TypeId = supply.TypeId.Value,
                Type = supply.Type,
                HasInternalOrder = supply.HasInternalOrder == null ? false : supply.HasInternalOrder.Value,
                HasEgress = supply.HasEgress == null ? false : supply.HasEgress.Value,
                WarehouseId = supply.WarehouseId,
                LocationId = supply.LocationId,
                IsNew = false //Como ya existe no es nuevo
            };
        }

        /// <summary>
        /// Unlike the GET mapping, this one copies TotalCost and takes IsNew from the Dto. The
        /// owning task id comes from the argument, and Supply and Supply.Type must be non-null.
        /// </summary>
        public static WorkOrderTaskSupply MapToDomain(this WorkOrderTaskSupplyDto supply, int workOrderTaskId)
        {
            return new WorkOrderTaskSupply
            {
                ResourceId = supply.ResourceId,
                WorkOrderTaskId = workOrderTaskId,
                SupplyId = supply.Supply.Id,
                Supply = supply.Supply.Description,
                IsTool = supply.Supply.IsTool,
                Necessary = supply.Necessary,
                NecessaryOriginal = supply.NecessaryOriginal,
                Consumed = supply.Consumed,
                Cost = supply.Cost,
                TotalCost = supply.TotalCost,
                TypeId = supply.Supply.Type.Id,
                Type = supply.Supply.Type.Description,
                HasInternalOrder = supply.HasInternalOrder,
                HasEgress = supply.HasEgress,
                WarehouseId = supply.WarehouseId,
                LocationId = supply.LocationId,
                IsNew = supply.IsNew
            };
        }

        /// <summary>
        /// NecessaryOriginal, TotalCost, the type, the order and egress flags and IsNew are not
        /// sent. IsTool goes inside the nested SupplyPostDto.
        /// </summary>
        public static WorkOrderTaskSupplyPostDto MapToPostDto(this WorkOrderTaskSupply supply)
        {
            return new WorkOrderTaskSupplyPostDto
            {
                Id = supply.ResourceId,
                Supply = new SupplyPostDto
                {
                    Id = supply.SupplyId,
                    IsTool = supply.IsTool
                },
                Necessary = supply.Necessary,
                Consumed = supply.Consumed,
                Cost = supply.Cost,
                WarehouseId = supply.WarehouseId,
                LocationId = supply.LocationId
            };
        }

        /// <summary>
        /// Supply id, name, IsTool and type are regrouped under SupplyDto. TotalCost is not copied
        /// into the Dto.
        /// </summary>
        public static WorkOrderTaskSupplyDto MapToDto(this WorkOrderTaskSupply supply)
        {
            return new WorkOrderTaskSupplyDto
            {
                ResourceId = supply.ResourceId,
                Supply = new SupplyDto
                {
                    Id = supply.SupplyId,
                    Description = supply.Supply,
                    IsTool = supply.IsTool,
                    Type = new ParameterDto
                    {
                        Id = supply.TypeId,
                        Description = supply.Type
                    }
                },
                Necessary = supply.Necessary,
                NecessaryOriginal = supply.NecessaryOriginal,
                Consumed = supply.Consumed,
                Cost = supply.Cost,
                HasInternalOrder = supply.HasInternalOrder,
                HasEgress = supply.HasEgress,
                WarehouseId = supply.WarehouseId,
                LocationId = supply.LocationId,
                IsNew = supply.IsNew
            };
        }
    }
}
