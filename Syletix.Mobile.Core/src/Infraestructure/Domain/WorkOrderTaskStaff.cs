using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderTaskStaff : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ResourceId { get; set; }

        public int WorkOrderTaskId { get; set; }

        public int StaffId { get; set; }

        public string StaffName { get; set; }

        public string StaffLastname { get; set; }

        public int SpecialtyId { get; set; }

        public string Specialty { get; set; }

        public DateTime AssignedDate { get; set; }

        public DateTime? ExecutionDate { get; set; }

        public double? InsumedTime { get; set; }

        public double? HourCost { get; set; }

        public bool IsModified { get; set; }

        public bool IsDeleted { get; set; }

        public bool AutoAssigned { get; set; }
    }
}
