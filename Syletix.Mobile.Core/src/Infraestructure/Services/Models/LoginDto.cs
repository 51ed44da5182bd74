/*
 * Groups a user name, password and device id with no serializer attributes.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class LoginDto
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DeviceId { get; set; }
    }
}
