using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// A staff member; Description is "LastName, Names".
    /// </summary>
    public class StaffDto : EntityDto
    {
        /// <summary>
        /// New for every instance, so two rows for the same person can be told apart.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public string Names { get; set; }

        public string LastName { get; set; }

        public ParameterDto Specialty { get; set; }

        public EntityDto Supplier { get; set; }

        public bool IsAttendant { get; set; }

        /// <summary>
        /// Null counts as available.
        /// </summary>
        public bool? IsAvailable { get; set; }
    }
}
