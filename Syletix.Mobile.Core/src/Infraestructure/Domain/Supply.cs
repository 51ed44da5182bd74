using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// No primary key: a supply comes once as a catalog row (no asset, part or task) and again for
    /// each structure it belongs to.
    /// </summary>
    public class Supply : IEntity
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public string Key { get; set; }

        public string Type { get; set; }

        public int TypeId { get; set; }

        public string PartCode { get; set; }

        public bool IsTool { get; set; }

        public double? CurrentCost { get; set; }

        public bool Traceable { get; set; }

        public int? AssetId { get; set; }

        public int? PartId { get; set; }

        public int? TaskId { get; set; }
    }
}
