/*
 * Plain integer id and description pair with no JSON name attributes.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Event
{
    public class EventDto
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
