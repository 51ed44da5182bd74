/*
 * One permission row keyed by an OptionMenu value, with view, edit, create and delete flags that
 * UserDto's checks read.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class PermissionDto
    {
        public int Id { get; set; }
        public bool View { get; set; }
        public bool Edit { get; set; }
        public bool Create { get; set; }
        public bool Delete { get; set; }
        public OptionMenu OptionId { get; set; }
    }
}
