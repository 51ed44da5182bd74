using System;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Node of the layout (location) tree. Path holds the full text of the node, for example
    /// "Plant / Line 2 / Pump".
    /// </summary>
    public class LayoutDto : ITreeNode<LayoutDto>
    {
        public Guid Id { get; set; }

        public string Description { get; set; }

        public Guid Parent { get; set; }

        public int Level { get; set; }

        public int Sequence { get; set; }

        public string Path { get; set; }

        public bool Disabled { get; set; }

        public string IconName { get; set; }

        public byte[] IconData { get; set; }

        public IList<LayoutDto> Children { get; set; } = new List<LayoutDto>();

        /// <summary>
        /// This node followed by all of its descendants, depth first.
        /// </summary>
        public IEnumerable<LayoutDto> GetAsPlain()
        {
            yield return this;

            if (Children == null)
                yield break;

            foreach (var child in Children)
            {
                foreach (var node in child.GetAsPlain())
                {
                    yield return node;
                }
            }
        }
    }
}
