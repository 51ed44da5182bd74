/*
 * Converts staff members between the server read DTO, the local Staff entity and the nested
 * StaffDto; neither method checks for null, so the source must be non-null.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class StaffMapping
    {
        public static Staff MapToDomain(this StaffGetDto staff)
        {
            return new Staff
            {
                Id = staff.Id,
                LastName = staff.LastName,
                Names = staff.Names,
                Specialty = staff.Specialty,
                SpecialtyId = staff.SpecialtyId,
                SupplierId = staff.SupplierId,
                IsAttendant = staff.IsAttendant,
                IsAvailable = staff.IsAvailable,
            };
        }

        /// <summary>
        /// Description joins the names as "LastName, Names", so LastName "L" and Names "N" give "L,
        /// N". Specialty and Type are both built from the same SpecialtyId and Specialty text.
        /// Supplier is set only when SupplierId has a value and holds just that id; otherwise it is
        /// null.
        /// </summary>
        public static StaffDto MapToDto(this Staff staff)
        {
            return new StaffDto
            {
                Id = staff.Id,
                LastName = staff.LastName,
                Names = staff.Names,
                Description = staff.LastName + ", " + staff.Names,
                Specialty = new ParameterDto
                {
                    Id = staff.SpecialtyId,
                    Description = staff.Specialty,
                },
                Type = new ParameterDto
                {
                    Id = staff.SpecialtyId,
                    Description = staff.Specialty,
                },
                Supplier = staff.SupplierId != null ? new EntityDto { Id = staff.SupplierId.Value } : null,
                IsAttendant = staff.IsAttendant,
                IsAvailable = staff.IsAvailable,
            };
        }
    }
}
