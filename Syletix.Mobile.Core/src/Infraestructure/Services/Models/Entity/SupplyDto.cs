namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    /// <summary>
    /// A material or, with IsTool, a tool.
    /// </summary>
    public class SupplyDto : EntityDto
    {
        public string PartCode { get; set; }

        public bool IsTool { get; set; }

        public double? CurrentCost { get; set; }

        public bool Traceable { get; set; }
    }
}
