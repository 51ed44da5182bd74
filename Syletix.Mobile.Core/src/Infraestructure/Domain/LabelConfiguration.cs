using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class LabelConfiguration : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Asset { get; set; }

        public string Assets { get; set; }

        public string Part { get; set; }

        public string Parts { get; set; }

        public string Task { get; set; }

        public string Tasks { get; set; }

        public string Project { get; set; }

        public string Shift { get; set; }

        public string Area { get; set; }

        public string Layout { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string Attendant { get; set; }
    }
}
