using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Builds the DateDto sent to the server; a null date gives null.
    /// </summary>
    public static class DateDtoExtensions
    {
        /// <summary>
        /// Date only: the time parts stay 0.
        /// </summary>
        public static DateDto MapToDateDto(this DateTime date)
        {
            return new DateDto
            {
                Year = date.Year,
                Month = date.Month,
                Day = date.Day,
            };
        }

        public static DateDto MapToDateDto(this DateTime? date)
        {
            return date?.MapToDateDto();
        }

        public static DateDto MapToDateDtoWithTime(this DateTime date)
        {
            return new DateDto
            {
                Year = date.Year,
                Month = date.Month,
                Day = date.Day,
                Hour = date.Hour,
                Minute = date.Minute,
                Second = date.Second,
            };
        }
    }
}
