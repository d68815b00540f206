/*
 * Converts between DateTime values and whole seconds since the Unix epoch, truncating fractional
 * seconds.
 */
using System;

namespace garriTra.Helpers.TimeHelper
{
    public static class UnixTimeStampHelper
    {
        private static readonly DateTime Jan1st1970 = new DateTime (1970, 1, 1, 0, 0, 0, 0);

        public static long GetUnixTimeStampNow()
        {
            return (long)DateTime.UtcNow.Subtract(Jan1st1970).TotalSeconds;
        }

        public static long GetUnixTimeStamp(DateTime dateTime)
        {
            // ToUniversalTime treats an input of Unspecified kind as local time before the
            // subtraction.
            return (long)dateTime.ToUniversalTime().Subtract(Jan1st1970).TotalSeconds;
        }
        
        public static DateTime ConvertToDateTime(long unixTimeStamp)
        {
            // The result is in local time; AddSeconds keeps the Unspecified kind, which
            // ToLocalTime treats as UTC.
            return Jan1st1970.AddSeconds(unixTimeStamp).ToLocalTime();
        }
    }
}
