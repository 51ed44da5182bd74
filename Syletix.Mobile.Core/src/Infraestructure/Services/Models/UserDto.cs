/*
 * Holds a user's profile, group, permissions, layouts and option lists, and answers permission and
 * option lookups from them. The four Can methods share one rule: a matching PermissionDto with the
 * flag set, or an administrator group, grants access. Permissions is read first with no null
 * check, so a null list throws even for an administrator, and MobileOptions must likewise be set
 * before GetMobileOption runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class UserDto
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public StaffDto Staff { get; set; }

        public GroupDto Group { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? DeletedDate { get; set; }
        
        public bool CanAuthorizeRequests { get; set; }
        
        public bool CanAuthorizeVouchers { get; set; }
        
        public bool CanCreateWorkOrder { get; set; }

        public bool CanCreateWorkOrderInternal { get; set; }

        public bool CanCreateWorkOrderExternal { get; set; }

        public string Enterprise { get; set; }

        public List<PermissionDto> Permissions { get; set; }

        public LayoutDto Layout { get; set; }

        public IList<LayoutDto> Layouts { get; set; }

        public IList<SystemConfigurationDto> SystemOptions { get; set; }

        public IList<MobileConfigurationDto> MobileOptions { get; set; }

        public IList<HiddenOptionDto> HiddenOptions { get; set; }

        public byte[]? ProfilePicture { get; set; }

        public int MobileVersion { get; set; }

        /// <summary>
        /// Returns the first permission for the option, or null if none matches; with duplicate
        /// rows only the first counts.
        /// </summary>
        public PermissionDto GetPermission(OptionMenu option)
        {
            return Permissions.FirstOrDefault(p => p.OptionId == option);
        }

        public bool CanView(OptionMenu option)
        {
            // With rows {option A, View=false} and {option A, View=true}, the second passes the
            // filter, so CanView(A) is true even though GetPermission(A) returns the first row. A
            // null Group skips the administrator check instead of throwing.
            return (Permissions.FirstOrDefault(p => p.OptionId == option && p.View) != null
                || (Group != null && Group.IsAdministrator));
        }

        public bool CanEdit(OptionMenu option)
        {
            return (Permissions.FirstOrDefault(p => p.OptionId == option && p.Edit) != null
                || (Group != null && Group.IsAdministrator));
        }

        public bool CanCreate(OptionMenu option)
        {
            return (Permissions.FirstOrDefault(p => p.OptionId == option && p.Create) != null
                || (Group != null && Group.IsAdministrator));
        }

        public bool CanDelete(OptionMenu option)
        {
            return (Permissions.FirstOrDefault(p => p.OptionId == option && p.Delete) != null
                || (Group != null && Group.IsAdministrator));
        }

        /// <summary>
        /// Returns null when no mobile option has the key.
        /// </summary>
        public MobileConfigurationDto GetMobileOption(OptionMobile option)
        {
            return MobileOptions.FirstOrDefault(x => x.OptionId == option);
        }


    }
}
