using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class FileDownload : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }
    }
}
