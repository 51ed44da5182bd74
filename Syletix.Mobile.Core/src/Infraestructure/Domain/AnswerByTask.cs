using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class AnswerByTask : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int AnswerId { get; set; }

        public string Answer { get; set; }

        public string AnswerParameter3 { get; set; }

        public int TaskId { get; set; }

        public SynchronizationState State { get; set; }
    }
}
