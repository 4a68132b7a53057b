using System;
using CoreB7.helper;

namespace CoreB7
{
    /// <summary>
    /// Dates and times. Times are stored in UTC; Clock_Format_Local turns them into the device's
    /// local time for showing, and a time of unknown kind is taken as UTC.
    /// </summary>
    public static class CoreClock
    {
        public const string Clock_Format_UTC = "UTC";
        public const string Clock_Format_Local = "Local";

        static readonly string[] Zodiac_Names = { "Capricorn", "Aquarius", "Pisces", "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius" };
        // Day of the month on which the sign after Zodiac_Names[month - 1] starts.
        static readonly int[] Zodiac_Change_Day = { 20, 19, 21, 20, 21, 21, 23, 23, 23, 23, 22, 22 };

        public static DateTime DateTimeNow(string Clock_Format)
        {
            return Clock_Format == Clock_Format_UTC ? DateTime.UtcNow : DateTime.Now;
        }

        public static DateTime ToFormat(DateTime Time, string Clock_Format)
        {
            if (Time.Kind == DateTimeKind.Unspecified)
            {
                Time = DateTime.SpecifyKind(Time, DateTimeKind.Utc);
            }
            return Clock_Format == Clock_Format_UTC ? Time.ToUniversalTime() : Time.ToLocalTime();
        }

        /// <summary>
        /// A Unix timestamp in seconds as a DateTime in the given format.
        /// </summary>
        public static DateTime ToDateTimeCorrect(long Timestamp, string Clock_Format)
        {
            return ToFormat(DateTimeOffset.FromUnixTimeSeconds(Timestamp).UtcDateTime, Clock_Format);
        }

        /// <summary>
        /// Full years from the birth date to today.
        /// </summary>
        public static int getAge(DateTime Birth_Date, string Clock_Format)
        {
            DateTime Today = DateTimeNow(Clock_Format).Date;
            int Age = Today.Year - Birth_Date.Year;
            if (Birth_Date.Date > Today.AddYears(-Age))
            {
                Age--;
            }
            return Age;
        }

        /// <summary>
        /// A birth date is a calendar day, so it is shown as stored.
        /// </summary>
        public static string getDate(DateTime Date, string Clock_Format)
        {
            return Date.ToString("d", CoreRun.System_Culture);
        }

        public static string getDateTimeShort(DateTime Time, string Clock_Format)
        {
            return ToFormat(Time, Clock_Format).ToString("g", CoreRun.System_Culture);
        }

        public static string getMonthName(int Month)
        {
            return Translator.Instance["Month_" + Month];
        }

        static string Zodiac_Name(DateTime Birth_Date)
        {
            int Index = Birth_Date.Month - 1;
            if (Birth_Date.Day >= Zodiac_Change_Day[Index])
            {
                Index = (Index + 1) % 12;
            }
            return Zodiac_Names[Index];
        }

        public static string GetZodiac(DateTime Birth_Date, string Clock_Format)
        {
            return Translator.Instance["Zodiac_" + Zodiac_Name(Birth_Date)];
        }

        public static string GetZodiacIcon(DateTime Birth_Date, string Clock_Format)
        {
            return "mdi-zodiac-" + Zodiac_Name(Birth_Date).ToLowerInvariant();
        }
    }
}
