/*
 * Wraps a single Option value; UserDto keeps a list of these.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class HiddenOptionDto
    {
        public Option Option { get; set; }
    }
}
