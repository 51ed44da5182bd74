namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Supplier row: id and description only.
    /// </summary>
    public class SupplierGetDto : EntityGetDto
    {
    }
}
