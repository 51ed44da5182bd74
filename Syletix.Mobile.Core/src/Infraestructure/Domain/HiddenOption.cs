using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class HiddenOption : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
    }
}
