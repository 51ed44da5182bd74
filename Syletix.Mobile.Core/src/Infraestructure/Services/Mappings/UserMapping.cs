/*
 * Converts user accounts between the server read DTO, the flat local User entity and the nested
 * UserDto, and builds the registration post body. MapToDto puts the full UserDto together from the
 * User and five lists that the caller supplies: layouts, permissions, mobile options, hidden
 * options and system settings. It reuses the MapToDto extensions of the Permission,
 * SystemConfiguration and other mappings for each list.
 */
using System.Collections.Generic;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class UserMapping
    {
        /// <summary>
        /// Copies the server fields flat onto the entity, staff and group data included, and
        /// returns null for null input.
        /// </summary>
        public static User MapToDomain(this UserGetDto user) {
            if (user == null)
            {
                return null;
            }

            return new User
            {
                Id = user.Id,
                ProfilePicture = user.ProfilePicture,
                UserName = user.UserName,
                CreatedDate = user.CreatedDate,
                DeletedDate = user.DeletedDate,
                CanAuthorizeRequest = user.CanAuthorizeRequest,
                CanAuthorizeVoucher = user.CanAuthorizeVoucher,
                CanGenerateWorkOrder = user.CanGenerateWorkOrder,
                CanGenerateExternalWorkOrder = user.CanGenerateExternalWorkOrder,
                CanGenerateInternalWorkOrder = user.CanGenerateInternalWorkOrder,
                Enterprise = user.Enterprise,
                GroupId = user.GroupId,
                Group = user.Group,
                LayoutId = user.LayoutId,                
                StaffId = user.StaffId,
                StaffLastname = user.StaffLastname,
                StaffNames = user.StaffNames,
                StaffSpecialtyId = user.StaffSpecialtyId,
                StaffSpecialty = user.StaffSpecialty,
                IsAdministrator = user.IsAdministrator
            };
        }

        /// <summary>
        /// All five lists must be non-null, because each one is passed to Select, which throws
        /// ArgumentNullException on a null source. An empty list gives an empty list in the DTO.
        /// Each result is materialized with ToList, so items added to or removed from the inputs
        /// later do not change the DTO. Some properties are renamed on the way out, for example
        /// CanAuthorizeRequest becomes CanAuthorizeRequests and CanGenerateWorkOrder becomes
        /// CanCreateWorkOrder.
        /// </summary>
        public static UserDto MapToDto(this User user, IList<UserLayout> layout, IList<Permission> permissions, IList<MobileConfiguration> mobileConfiguration, IList<HiddenOption> hiddenOptions, IList<SystemConfiguration> systemConfiguration)
        {
            if (user == null)
            {
                return null;
            }

            // Group also carries the user's IsAdministrator flag, and Layout is set only when
            // LayoutId has a value. Staff.Description is "StaffLastname, StaffNames", so "L" and
            // "N" give "L, N". Layouts maps each UserLayout with MapToDto(false). HiddenOptions
            // turns each hidden option Id into an Option value by a plain enum cast.
            return new UserDto
            {
                Id = user.Id,
                ProfilePicture = user.ProfilePicture,
                UserName = user.UserName,
                CreatedDate = user.CreatedDate,
                DeletedDate = user.DeletedDate,
                CanAuthorizeRequests = user.CanAuthorizeRequest,
                CanAuthorizeVouchers = user.CanAuthorizeVoucher,
                CanCreateWorkOrder = user.CanGenerateWorkOrder,
                CanCreateWorkOrderExternal = user.CanGenerateExternalWorkOrder,
                CanCreateWorkOrderInternal = user.CanGenerateInternalWorkOrder,
                Enterprise = user.Enterprise,
                Group = new GroupDto { Id = user.GroupId, Description = user.Group, IsAdministrator = user.IsAdministrator },
                Layout = user.LayoutId != null ? new LayoutDto { Id = user.LayoutId.Value } : null,
                Layouts = layout.Select(l => l.MapToDto(false)).ToList(),
                Staff = new StaffDto 
                {
                    Id = user.StaffId,
                    LastName = user.StaffLastname,
                    Names = user.StaffNames,
                    Description = user.StaffLastname + ", " + user.StaffNames,
                    Specialty = new ParameterDto { Id = user.StaffSpecialtyId, Description = user.StaffSpecialty } 
                },
                Permissions = permissions.Select(x => x.MapToDto()).ToList(),
                MobileOptions = mobileConfiguration.Select(x => x.MapToDto()).ToList(),
                HiddenOptions = hiddenOptions.Select(x => new HiddenOptionDto { Option = (Option)x.Id }).ToList(),
                SystemOptions = systemConfiguration.Select(x => x.MapToDto()).ToList(),
            };
        }

        /// <summary>
        /// Copies the seven registration fields one to one into the post body; user is read without
        /// a null check, so it must be non-null.
        /// </summary>
        public static NewUserPostDto MapToNewUserPostDto(this NewUserDto user)
        {
            return new NewUserPostDto
            {
                Username = user.Username,
                Password = user.Password,
                Names = user.Names,
                Lastname = user.Lastname,
                Document = user.Document,
                Email = user.Email,
                Phone = user.Phone,
            };
        }
    }
}
