/*
 * Row contract for list screens: id, display text and deleted message, swipe flags per direction,
 * and two selection flags, where CanBeSelected is read-only.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public interface IListItem
    {
        int Id { get; set; }

        string NumberString { get; }

        string DeletedMessage { get; }

        bool CanBeSwiped { get; set; }

        bool CanBeSwipedLeft { get; set; }

        bool CanBeSwipedRight { get; set; }

        bool CurrentlySelected { get; set; }

        bool Selected { get; set; }

        bool CanBeSelected { get; }
    }
}
