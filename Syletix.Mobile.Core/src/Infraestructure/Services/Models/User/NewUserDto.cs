/*
 * Carries the details of a user account being created as seven strings, under the JSON keys
 * username, password, names, lastname, document, email and phone. Its members and keys match
 * NewUserPostDto one for one, so values can be copied across field by field.
 */
using System.Text.Json.Serialization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class NewUserDto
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
