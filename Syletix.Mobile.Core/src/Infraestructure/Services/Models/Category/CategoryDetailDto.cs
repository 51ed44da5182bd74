namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Category
{
    public class CategoryDetailDto
    {
        public string Type { get; set; }

        public string Ids { get; set; }
    }
}
