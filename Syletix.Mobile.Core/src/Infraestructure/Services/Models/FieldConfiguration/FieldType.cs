namespace Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration
{
    public enum FieldType
    {
        None = 0,
        Boolean = 1,
        String = 2,
        Integer = 3,
        Double = 4,
        SelectMultiple = 5,
        Select = 6,
        DateTime = 7,
        Date = 8,
        /// <summary>
        /// DatePart, TimePart and Label are negative so they never collide with the positive values that
        /// can be sent to or received from the server.
        /// </summary>
        DatePart = -7,
        TimePart = -8,
        Label = -9,
    }
}
