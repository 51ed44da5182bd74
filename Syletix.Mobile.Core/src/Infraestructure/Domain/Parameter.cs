using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// No primary key: the same Id can come back under different TypeIds, so rows are found by
    /// TypeId and Id.
    /// </summary>
    public class Parameter : IEntity
    {
        public int Id { get; set; }

        public string Type { get; set; }

        public string TypeId { get; set; }

        public string Description { get; set; }

        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }

        public string Parameter4 { get; set; }

        public string Parameter5 { get; set; }

        public bool IsDefault { get; set; }
    }
}
