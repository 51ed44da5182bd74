namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class SupplierDto : EntityDto
    {
    }
}
