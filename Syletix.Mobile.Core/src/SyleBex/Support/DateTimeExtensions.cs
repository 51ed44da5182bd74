/*
 * Turns DateTime values into friendly text measured against the current local time, and turns
 * fractional hour counts into whole hours and minutes. ToRelativeFormat picks a localized resource
 * string by year, month, day and elapsed time, while ToShortRelativeFormat picks a numeric
 * pattern. GetTime, GetHours and GetMinutes each split a decimal hour into whole hours and rounded
 * minutes, carrying 60 minutes into one extra hour.
 */
using System;
using Syletix.Mobile.Core.Localization;

namespace SyleBex.Support
{
    // Helper for printing friendly DateTime representations
    public static class DateTimeExtensions
    {
        public static string ToRelativeFormat(this DateTime dateTime)
        {
            DateTime now = DateTime.Now;
            TimeSpan ts = now - dateTime;

            // Same Year
            if (now.Year == dateTime.Year)
            {
                // Same Month
                if (now.Month == dateTime.Month)
                {
                    // Same day and less than 24 hours difference
                    if (now.Day == dateTime.Day && ts.Hours < 24)
                    {
                        // Within the same day the span stays under a day, so the Hours component
                        // is the full elapsed hours, e.g. 2h35m ago gives HoursAgo with 2.
                        if (ts.Hours < 1)
                        {
                            if (ts.Minutes < 1)
                            {
                                // A gap of 0 or 1 seconds reads as just now; 45 seconds gives
                                // SecondsAgo with 45.
                                if (ts.Seconds <= 1)
                                    return AppResources.JustNow;

                                return string.Format(AppResources.SecondsAgo, ts.Seconds);
                            }

                            if (ts.Minutes == 1)
                                return string.Format(AppResources.MinuteAgo, ts.Minutes);

                            return string.Format(AppResources.MinutesAgo, ts.Minutes);
                        }

                        if (ts.Hours == 1)
                            return string.Format(AppResources.HourAgo, ts.Hours);

                        return string.Format(AppResources.HoursAgo, ts.Hours);
                    }

                    // We want this format: Friday, 26 at 6:40 PM
                    return string.Format(AppResources.DateInSameMonth, dateTime.ToString("dddd"), dateTime.Day, dateTime.ToShortTimeString());
                }

                // We want this format: December 25 at 5:00 PM
                return string.Format(AppResources.DateInSameYear, dateTime.ToString("MMMM"), dateTime.Day,
                    "", dateTime.ToShortTimeString());
            }

            // Any other year falls back to the culture's default date and time text.
            return dateTime.ToString();
        }

        public static string ToShortRelativeFormat(this DateTime dateTime)
        {
            DateTime now = DateTime.Now;

            // Same Year
            if (now.Year == dateTime.Year)
            {
                // Same day
                if (now.Month == dateTime.Month && now.Day == dateTime.Day)
                {
                    // Today shows 24-hour time such as 14:05, an earlier day this year shows day
                    // and abbreviated month, and other years show day, month and four-digit year.
                    return dateTime.ToString("HH:mm");
                }

                return dateTime.ToString("d MMM");
            }

            return dateTime.ToString("dd/MM/yyyy");
        }

        public static string GetTime(this double time)
        {
            string ResultadoHoras = "";
            // Example: 1.75 gives 1 hour and 0.75 × 60 = 45 minutes, so "1:45"; -1.5 gives
            // "-1:30".
            double Horas = Math.Truncate(time);
            double Minutos = 0;
            if (time >= 1 || time * -1 >= 1)
            {
                Minutos = Math.Round((time - (double)Math.Truncate(time)) * 60);
            }
            else
            {
                Minutos = Math.Round((time) * 60);
            }

            // Rounding can reach 60, e.g. 0.999 × 60 = 59.94 rounds to 60, which becomes "1:00".
            if (Minutos >= 60)
            {
                Minutos = Minutos - 60;
                Horas += 1;
            }
            // The sign is taken from either part, since -0.5 truncates to zero hours and only its
            // minutes are negative, giving "-0:30".
            if (Minutos < 0)
            {
                Minutos = Minutos * -1;
                ResultadoHoras = "-";
            }
            if (Horas < 0)
            {
                Horas = Horas * -1;
                ResultadoHoras = "-";
            }
            return ResultadoHoras + Horas.ToString() + ":" + Minutos.ToString("00");
        }

        public static double GetHours(this double time)
        {
            double Horas = Math.Truncate(time);
            double Minutos = 0;
            // Same split as GetTime, so 2.999 returns 3 after the minute carry.
            if (time >= 1)
            {
                Minutos = Math.Round((time - (double)Math.Truncate(time)) * 60);
            }
            else
            {
                Minutos = Math.Round((time) * 60);
            }

            if (Minutos >= 60)
            {
                Minutos = Minutos - 60;
                Horas += 1;
            }
            return Horas;
        }

        /// <summary>
        /// Pairs with GetHours: 2.5 returns 30 and 2.999 returns 0 because its 60 rounded minutes
        /// carry into the hour.
        /// </summary>
        public static double GetMinutes(this double time)
        {
            double Minutos = 0;
            if (time >= 1)
            {
                Minutos = Math.Round((time - (double)Math.Truncate(time)) * 60);
            }
            else
            {
                Minutos = Math.Round((time) * 60);
            }

            if (Minutos >= 60)
            {
                Minutos = Minutos - 60;
            }
            return Minutos;
        }
    }
}
