/*
 * Receives the user record as flat JSON: staff and group fields come as separate ids and strings
 * rather than nested objects, alongside permission, layout, configuration and hidden option lists,
 * label strings and a profile picture.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class UserGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("username")]
        public string UserName { get; set; }

        [JsonPropertyName("staffId")]
        public int StaffId { get; set; }

        [JsonPropertyName("staffNames")]
        public string StaffNames { get; set; }

        [JsonPropertyName("staffLastname")]
        public string StaffLastname { get; set; }

        [JsonPropertyName("staffSpecialtyId")]
        public int StaffSpecialtyId { get; set; }

        [JsonPropertyName("staffSpecialty")]
        public string StaffSpecialty { get; set; }

        [JsonPropertyName("groupId")]
        public int GroupId { get; set; }

        [JsonPropertyName("group")]
        public string Group { get; set; }

        [JsonPropertyName("isAdministrator")]
        public bool IsAdministrator { get; set; }

        [JsonPropertyName("createdDate")]
        public DateTime CreatedDate { get; set; }

        [JsonPropertyName("deletedDate")]
        public DateTime? DeletedDate { get; set; }

        /// <summary>
        /// UserDto names its matching flags CanAuthorizeRequests, CanAuthorizeVouchers and
        /// CanCreateWorkOrder, CanCreateWorkOrderInternal and CanCreateWorkOrderExternal, so a
        /// name-based mapper would not pair them with these properties.
        /// </summary>
        [JsonPropertyName("canAuthorizeRequest")]
        public bool CanAuthorizeRequest { get; set; }

        [JsonPropertyName("canAuthorizeVoucher")]
        public bool CanAuthorizeVoucher { get; set; }

        [JsonPropertyName("canGenerateWorkOrder")]
        public bool CanGenerateWorkOrder { get; set; }

        [JsonPropertyName("canGenerateInternalWorkOrder")]
        public bool CanGenerateInternalWorkOrder { get; set; }

        [JsonPropertyName("canGenerateExternalWorkOrder")]
        public bool CanGenerateExternalWorkOrder { get; set; }

        [JsonPropertyName("enterprise")]
        public string Enterprise { get; set; }

        [JsonPropertyName("permissions")]
        public IEnumerable<PermissionGetDto> Permissions { get; set; }

        /// <summary>
        /// LayoutId is nullable, so a missing or null layoutId gives null rather than an empty
        /// Guid.
        /// </summary>
        [JsonPropertyName("layoutId")]
        public Guid? LayoutId { get; set; }

        /// <summary>
        /// Although singular in name, Layout is a sequence of LayoutGetDto, matching the shape of
        /// UserDto.Layouts rather than UserDto.Layout.
        /// </summary>
        [JsonPropertyName("layout")]
        public IEnumerable<LayoutGetDto> Layout { get; set; }

        [JsonPropertyName("systemConfiguration")]
        public IEnumerable<SystemConfigurationGetDto> SystemConfiguration { get; set; }

        [JsonPropertyName("mobileConfiguration")]
        public IEnumerable<MobileConfigurationGetDto> MobileConfiguration { get; set; }

        /// <summary>
        /// Hidden options arrive as bare integers, whereas UserDto keeps HiddenOptionDto objects
        /// that wrap an Option.
        /// </summary>
        [JsonPropertyName("hiddenOptions")]
        public IEnumerable<int> HiddenOptions { get; set; }

        [JsonPropertyName("labelConfiguration")]
        public LabelConfigurationGetDto LabelConfiguration { get; set; }

        /// <summary>
        /// System.Text.Json reads a byte array from a Base64 JSON string; a null value leaves the
        /// picture null.
        /// </summary>
        [JsonPropertyName("profilePicture")]
        public byte[]? ProfilePicture { get; set; }

        [JsonPropertyName("mobileVersion")]
        public int MobileVersion { get; set; }
    }
}
