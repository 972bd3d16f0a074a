using System;
using System.Globalization;

public static class DateHelper
{
    public const string Format = "yyyy/MM/dd";

    public static DateTime ParseStringToDate(string date)
    {
        return DateTime.ParseExact(date, Format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Today at midnight, so a date frame holds through its whole end day.
    /// </summary>
    public static DateTime GetCurrentDateAsDateTime()
    {
        return DateTime.Now.Date;
    }
}
