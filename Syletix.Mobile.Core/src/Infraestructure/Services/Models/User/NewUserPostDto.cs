/*
 * Serializable form of a new user's registration: seven string members under the same JSON keys as
 * NewUserDto. Nothing here checks the values, so null or empty strings pass through to
 * serialization unchanged.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class NewUserPostDto
    {

        [JsonPropertyName("username")]
        public string Username { get; set; }

        [JsonPropertyName("password")]
        public string Password { get; set; }

        [JsonPropertyName("names")]
        public string Names { get; set; }

        [JsonPropertyName("lastname")]
        public string Lastname { get; set; }

        [JsonPropertyName("document")]
        public string Document { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("phone")]
        public string Phone { get; set; }

    }
}
