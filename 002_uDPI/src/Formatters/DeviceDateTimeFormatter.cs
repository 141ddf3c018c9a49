/*
 * Turns raw device date fields into calendar numbers: each method parses the value's string form
 * as an int and returns -1 when that fails.
 */
namespace uDPI.Formatters
{
    using System;
    using uDPI.Configuration;
    using uDPI.Device;
    using uDPI.Subscription;
    using uDPI.Util;
    using uDPI.Log;

    public class DeviceDateTimeFormatter
    {
        public int DayFormatter(object devicedayValue)
        {
            Guard.ArgumentNotNull(devicedayValue, "devicedayValue");
            int day = 1;
            int parsedDay = -1;
            if (!Int32.TryParse(devicedayValue.ToString(), out parsedDay))
            {
                return -1;
            }

            // A zero day becomes 1; any other parsed value, such as 15, is returned unchanged.
            if (parsedDay == 0)
                day = 1;
            else
                day = parsedDay;

            return day;
        }

        public int MonthFormatter(object deviceMonthValue)
        {
            Guard.ArgumentNotNull(deviceMonthValue, "deviceMonthValue");
            int month = 1;
            int parsedMonth = -1;
            if (!Int32.TryParse(deviceMonthValue.ToString(), out parsedMonth))
            {
                return -1;
            }

            // Zero or any month above 12 becomes 1, so 13 gives 1 while 7 stays 7.
            if (parsedMonth == 0 || parsedMonth > 12)
                month = 1;
            else
                month = parsedMonth;

            return month;
        }

        public int YearFormatter(object deviceYearValue)
        {

            Guard.ArgumentNotNull(deviceYearValue, "deviceYearValue");
            int year = -1;
            if (!Int32.TryParse(deviceYearValue.ToString(), out year))
            {
                return -1;
            }
            // The device year counts from 1900: 124 gives 2024 and 0 gives 1900.
            int dateTimeYear = 1900;
            dateTimeYear += year;

            return dateTimeYear;
        }
    }
}
