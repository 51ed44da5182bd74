using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class User : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string UserName { get; set; }

        public byte[] ProfilePicture { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? DeletedDate { get; set; }

        public bool CanAuthorizeRequest { get; set; }

        public bool CanAuthorizeVoucher { get; set; }

        public bool CanGenerateWorkOrder { get; set; }

        public bool CanGenerateExternalWorkOrder { get; set; }

        public bool CanGenerateInternalWorkOrder { get; set; }

        public string Enterprise { get; set; }

        public int GroupId { get; set; }

        public string Group { get; set; }

        public Guid? LayoutId { get; set; }

        public int StaffId { get; set; }

        public string StaffNames { get; set; }

        public string StaffLastname { get; set; }

        public int StaffSpecialtyId { get; set; }

        public string StaffSpecialty { get; set; }

        public bool IsAdministrator { get; set; }
    }
}
