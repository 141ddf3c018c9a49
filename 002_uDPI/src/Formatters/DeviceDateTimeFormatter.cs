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
            int retDay = -1;
            if (!Int32.TryParse(devicedayValue.ToString(), out retDay))
            {
                return -1;
            }

            if (retDay == 0)
                day = 1;
            else
                day = retDay;

            return day;
        }

        public int MonthFormatter(object deviceMonthValue)
        {
            Guard.ArgumentNotNull(deviceMonthValue, "deviceMonthValue");
            int month = 1;
            int retmonth = -1;
            if (!Int32.TryParse(deviceMonthValue.ToString(), out retmonth))
            {
                return -1;
            }

            if (retmonth == 0 || retmonth > 12)
                month = 1;
            else
                month = retmonth;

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
            int dateTimeYear = 1900;
            dateTimeYear += year;

            return dateTimeYear;
        }
    }
}
