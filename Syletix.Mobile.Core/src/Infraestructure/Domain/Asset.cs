using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Asset : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Key { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public int TypeId { get; set; }

        public string Client { get; set; }

        public int? ClientId { get; set; }

        public string State { get; set; }

        public int? StateId { get; set; }

        public string Plant { get; set; }

        public int? PlantId { get; set; }

        public string Sector { get; set; }

        public int? SectorId { get; set; }

        public string Location { get; set; }

        public int? LocationId { get; set; }

        public string FunctionalGroup { get; set; }

        public int? FunctionalGroupId { get; set; }

        public string Layout { get; set; }

        public Guid LayoutId { get; set; }

        public string Details { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public bool RecordReadings { get; set; }

        public int ShowInWorkRequest { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
