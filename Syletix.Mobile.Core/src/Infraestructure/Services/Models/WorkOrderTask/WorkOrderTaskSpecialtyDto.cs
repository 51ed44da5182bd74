/*
 * Wraps a specialty assignment for display in a selectable, swipeable list through `IListItem`.
 * The specialty's `Description` serves as the row title, and the amount and expected time are
 * turned into display strings. The delete message and tooltips come from `AppResources`.
 */
using SyleBex.Support;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskSpecialtyDto : IListItem
    {
        /// <summary>
        /// `Id` reads and writes through `Specialty`, so `Specialty` must be set before `Id` is
        /// touched, or a `NullReferenceException` follows.
        /// </summary>
        public int Id { get => Specialty.Id; set => Specialty.Id = value; }
        public ParameterDto Specialty { get; set; }
        public int Amount { get; set; }
        public double ExpectedTime { get; set; }
        public string ExpectedTimeString { get => ExpectedTime.GetTime(); }
        public string NumberString => Specialty.Description;
        /// <summary>
        /// With `Amount` 3 the label reads `x3`; zero or negative amounts are formatted the same
        /// way, as `x0` or `x-2`.
        /// </summary>
        public string AmountString => $"x{Amount}";
        public bool Selected { get; set; }
        public bool CurrentlySelected { get; set; }
        /// <summary>
        /// Selection is always allowed, while each swipe direction can be switched off per item.
        /// </summary>
        public bool CanBeSelected => true;
        public bool CanBeSwiped { get; set; } = true;
        public bool CanBeSwipedLeft { get; set; } = true;
        public bool CanBeSwipedRight { get; set; } = true;
        /// <summary>
        /// Builds the delete notice by inserting the specialty description into the localized
        /// `ItemDeleted` format string.
        /// </summary>
        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString);
        public string QuantityTooltip => AppResources.Quantity;
        public string ExpectedTooltip => AppResources.Expected;

    }
}
