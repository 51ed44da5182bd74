/*
 * The self-referencing constraint makes Children hold the same node type T, so trees nest without
 * casts.
 */
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public interface ITreeNode<T> where T : ITreeNode<T>
    {
        string Description { get; set; }

        string IconName { get; set; }

        byte[] IconData { get; set; }

        IList<T> Children { get; set; }

        bool Disabled { get; set; }
    }
}
