using System;

namespace garriTra.Helpers.TimeHelper;

public static class UnixTimeStampHelper
{
    /// <summary>
    /// Kind is Unspecified, so subtraction ignores time zones and callers must pass UTC values.
    /// </summary>
    private static readonly DateTime UnixEpoch = new(1970, 1, 1, 0, 0, 0, 0);

    /// <summary>
    /// Gets the current Unix timestamp (the number of seconds since January 1, 1970, 00:00:00 UTC).
    /// </summary>
    /// <returns>The current Unix timestamp in seconds.</returns>
    public static long GetUnixTimeStampNow()
    {
        TimeSpan elapsedTime = DateTime.UtcNow - UnixEpoch;
        // The cast truncates fractions, e.g. 1.9 seconds after the epoch gives 1.
        return (long)elapsedTime.TotalSeconds;
    }

    /// <summary>
    /// Retrieves the Unix time stamp from a specified <see cref="DateTime" /> value.
    /// </summary>
    /// <param name="dateTime">The <see cref="DateTime" /> value to convert to a Unix time stamp.</param>
    /// <returns>The Unix time stamp corresponding to the specified <see cref="DateTime" />.</returns>
    public static long GetUnixTimeStamp(DateTime dateTime)
    {
        // Converted first so a local time gives the same count as its UTC equivalent; a value
        // already in UTC is left as is.
        dateTime = dateTime.ToUniversalTime();
        TimeSpan elapsedTime = dateTime - UnixEpoch;
        return (long)elapsedTime.TotalSeconds;
    }

    /// <summary>
    /// Converts a Unix timestamp to a <see cref="DateTime" /> object.
    /// </summary>
    /// <param name="unixTimeStamp">The Unix timestamp to convert.</param>
    /// <returns>A <see cref="DateTime" /> object representing the converted Unix timestamp.</returns>
    public static DateTime ConvertToDateTime(long unixTimeStamp)
    {
        DateTime dateTime = UnixEpoch;
        dateTime = dateTime.AddSeconds(unixTimeStamp);
        // Returned in local time, so GetUnixTimeStamp of the result gives the original number
        // back.
        return dateTime.ToLocalTime();
    }
}
