using Syletix.Mobile.Core.Localization;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Generic catalog entry (id, description, key, type) listed and picked by the entity finder;
    /// the catalog DTOs derive from it.
    /// </summary>
    public class EntityDto : IListItem, ICloneable
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public string Key { get; set; }

        public string Details { get; set; }

        public ParameterDto Type { get; set; }

        public bool Selected { get; set; }

        public bool CurrentlySelected { get; set; }

        public bool CanBeSelected => true;

        public bool CanBeSwiped { get; set; } = true;

        public bool CanBeSwipedLeft { get; set; } = true;

        public bool CanBeSwipedRight { get; set; } = true;

        public string NumberString => Description;

        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString);

        /// <summary>
        /// Shallow copy: the selection flags are copied, Type is shared.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
