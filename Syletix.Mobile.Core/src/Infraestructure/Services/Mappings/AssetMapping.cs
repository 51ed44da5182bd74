/*
 * Converts assets between three shapes: the service's flat asset record, the domain Asset, and the
 * nested DTOs the app uses. The domain Asset keeps each lookup as a pair of fields, an id plus its
 * text. When mapping outward, the asset type pair and the layout pair are folded into small
 * ParameterDto and LayoutDto objects.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class AssetMapping
    {
        /// <summary>
        /// Every field is copied one to one, including the location hierarchy and coordinates. A
        /// null record yields null.
        /// </summary>
        public static Asset MapToDomain(this AssetGetDto asset)
        {
            if (asset == null) return null;
            return new Asset
            {
                Id = asset.Id,
                Type = asset.Type,
                TypeId = asset.TypeId,
                Description = asset.Description,
                Key = asset.Key,
                Client = asset.Client,
                ClientId = asset.ClientId,
                State = asset.State,
                StateId = asset.StateId,
                Plant = asset.Plant,
                PlantId = asset.PlantId,
                Sector = asset.Sector,
                SectorId = asset.SectorId,
                Location = asset.Location,
                LocationId = asset.LocationId,
                FunctionalGroup = asset.FunctionalGroup,
                FunctionalGroupId = asset.FunctionalGroupId,
                Layout = asset.Layout,
                LayoutId = asset.LayoutId,
                Details = asset.Details,
                Latitude = asset.Latitude,
                Longitude = asset.Longitude,
                RecordReadings = asset.RecordReadings,
                ShowInWorkRequest = asset.ShowInWorkRequest,
                CreatedDate = asset.CreatedDate,
            };
        }

        /// <summary>
        /// Keeps only identity, type, layout, the reading flag and the creation date. Client,
        /// state, plant, sector, location, functional group, coordinates and details are dropped.
        /// For example, TypeId and Type become Type.Id and Type.Description. There is no null
        /// check, so a null asset throws here, unlike the other two methods.
        /// </summary>
        public static AssetDto MapToDto(this Asset asset)
        {
            return new AssetDto
            {
                Id = asset.Id,
                Description = asset.Description,
                Key = asset.Key,
                Type = new ParameterDto
                {
                    Id = asset.TypeId,
                    Description = asset.Type,
                },
                Layout = new LayoutDto
                {
                    Id = asset.LayoutId,
                    Path = asset.Layout,
                },
                RecordReadings = asset.RecordReadings,
                CreatedDate = asset.CreatedDate,
            };
        }

        /// <summary>
        /// Builds a lighter reference containing only id, description, key and type. It is meant
        /// for places that only need to identify the asset. A null asset returns null.
        /// </summary>
        public static EntityDto MapToEntityDto(this Asset asset)
        {
            if (asset == null) return null;
            return new EntityDto
            {
                Id = asset.Id,
                Description = asset.Description,
                Type = new ParameterDto
                {
                    Id = asset.TypeId,
                    Description = asset.Type,
                },
                Key = asset.Key,
            };
        }
    }
}
