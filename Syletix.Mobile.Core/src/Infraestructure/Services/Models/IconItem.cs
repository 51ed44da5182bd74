/*
 * Holds an icon's id, description and drawable name, and derives a resource path from the name.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class IconItem
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public string DrawableName { get; set; }

        /// <summary>
        /// For DrawableName "home" this yields "res:home.png"; a null name gives "res:.png".
        /// </summary>
        public string DrawableFileName { get { return $"res:{DrawableName}.png"; } }
    }
}
