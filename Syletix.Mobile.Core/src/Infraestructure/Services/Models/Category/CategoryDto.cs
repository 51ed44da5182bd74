using System;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Category
{
    /// <summary>
    /// Work request category, a node of the category tree. A container only groups children, a
    /// link opens Link. Layout, AssetTypes, UrgencyLevels and Projects restrict what a request of
    /// this category may use; they are filled only by ICategoryService.GetById.
    /// </summary>
    public class CategoryDto : ITreeNode<CategoryDto>
    {
        public Guid Id { get; set; }

        public Guid Parent { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public bool IsContainer { get; set; }

        public bool IsLink { get; set; }

        public string Link { get; set; }

        public bool InclusiveUserGroup { get; set; }

        /// <summary>
        /// True: only assets of AssetTypes; false: every asset except those types.
        /// </summary>
        public bool InclusiveEquipmentType { get; set; }

        public string IconName { get; set; }

        public byte[] IconData { get; set; }

        public bool Disabled { get; set; }

        public IList<CategoryDto> Children { get; set; } = new List<CategoryDto>();

        public IList<LayoutDto> Layout { get; set; }

        public List<ParameterDto> AssetTypes { get; set; }

        public List<ParameterDto> UrgencyLevels { get; set; }

        public List<ParameterDto> Projects { get; set; }
    }
}
