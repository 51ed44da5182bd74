/*
 * Maps server layout nodes into either the Layout or the UserLayout domain entity, and maps both
 * back into the shared LayoutDto view model. Each node keeps its Parent, Level, Sequence and Path
 * as given, so the tree shape is held in those values rather than in nested objects.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Domain;


namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class LayoutMapping
    {
        public static Layout MapToDomain(this LayoutGetDto layout)
        {
            return new Layout
            {
                Id = layout.Id,
                Description = layout.Description,
                Parent = layout.Parent,
                Level = layout.Level,
                Sequence = layout.Sequence,
                Path=layout.Path
            };
        }

        /// <summary>
        /// Takes the same payload and fields as MapToDomain but produces a UserLayout, the type
        /// read by the UserLayout overload of MapToDto.
        /// </summary>
        public static UserLayout MapToUserLayoutDomain(this LayoutGetDto layout)
        {
            return new UserLayout
            {
                Id = layout.Id,
                Description = layout.Description,
                Parent = layout.Parent,
                Level = layout.Level,
                Sequence = layout.Sequence,
                Path = layout.Path
            };
        }

        /// <summary>
        /// Disabled is not stored on the entity; the caller sets it on each call, and it defaults
        /// to false.
        /// </summary>
        public static LayoutDto MapToDto(this Layout layout, bool disabled=false)
        {
            return new LayoutDto
            {
                Id = layout.Id,
                Description = layout.Description,
                Parent = layout.Parent,
                Level = layout.Level,
                Sequence = layout.Sequence,
                Path = layout.Path,
                Disabled=disabled
            };
        }

        /// <summary>
        /// Matches the Layout overload field for field; overload resolution picks this one when the
        /// source is a UserLayout.
        /// </summary>
        public static LayoutDto MapToDto(this UserLayout layout, bool disabled=false)
        {
            return new LayoutDto
            {
                Id = layout.Id,
                Description = layout.Description,
                Parent = layout.Parent,
                Level = layout.Level,
                Sequence = layout.Sequence,
                Path = layout.Path,
                Disabled=disabled
            };
        }
    }
} 
