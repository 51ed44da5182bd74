/*
 * Converts menu categories and their detail filters between service records, domain objects and
 * app DTOs. Categories are copied field for field, except that the domain Icon is exposed to the
 * app as IconData. Details carry a type plus a set of ids.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class CategoryMapping
    {
        /// <summary>
        /// There is no null check, so a null record throws, unlike MapToDto below.
        /// </summary>
        public static Category MapToDomain(this CategoryGetDto category)
        {
            return new Category
            {
                Id = category.Id,
                Parent = category.Parent,
                Description = category.Description,
                Order = category.Order,
                IsContainer = category.IsContainer,
                IsLink = category.IsLink,
                Link = category.Link,
                InclusiveUserGroup = category.InclusiveUserGroup,
                InclusiveEquipmentType = category.InclusiveEquipmentType,
                Icon = category.Icon,
            };
        }

        /// <summary>
        /// A null category returns null. Icon is copied into IconData, and every other field keeps
        /// its name.
        /// </summary>
        public static CategoryDto MapToDto(this Category category)
        {
            if (category == null) return null;
            return new CategoryDto
            {
                Id = category.Id,
                Parent = category.Parent,
                Description = category.Description,
                Order = category.Order,
                IsContainer = category.IsContainer,
                IsLink = category.IsLink,
                Link = category.Link,
                InclusiveUserGroup = category.InclusiveUserGroup,
                InclusiveEquipmentType = category.InclusiveEquipmentType,
                IconData = category.Icon,
            };
        }

        /// <summary>
        /// Copies the owning category id, the type and the ids.
        /// </summary>
        public static CategoryDetail MapToDetailDomain(this CategoryDetailGetDto detail)
        {
            return new CategoryDetail
            {
                CategoryId = detail.CategoryId,
                Type = detail.Type,
                Ids = detail.Ids,
            };
        }

        /// <summary>
        /// This shares its name with the method above. C# picks the overload from the receiver's
        /// type, and this one returns a CategoryDetailDto, not a domain object. CategoryId is
        /// dropped, so the caller must keep track of which category the detail belongs to.
        /// </summary>
        public static CategoryDetailDto MapToDetailDomain(this CategoryDetail detail)
        {
            return new CategoryDetailDto
            {
                Type = detail.Type,
                Ids = detail.Ids,
            };
        }
    }
}
