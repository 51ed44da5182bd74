using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// InternalId is the local key; Id is the server's id (0 for entries not yet uploaded).
    /// </summary>
    public class WorkOrderTaskTimeHistory : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int InternalId { get; set; }

        public int Id { get; set; }

        public int WorkOrderTaskId { get; set; }

        public DateTime StartDate { get; set; }

        public double InsumedTime { get; set; }

        public bool IsRunning { get; set; }

        public string Reason { get; set; }

        public int StaffId { get; set; }

        public string StaffName { get; set; }

        public string StaffLasname { get; set; }

        public bool StartedAsMultiple { get; set; }
    }
}
