/*
 * Returns the Windows id of the local time zone and logs it. A blank id or any exception returns
 * the fixed default "Pacific Standard Time" and logs a warning, not an error.
 */
using System;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.Infrastructure
{
    public class WindowsTimeZoneService : ITimeZoneService
    {
        public string GetWindowsEquivalentTimeZoneId()
        {
            try
            {
                // On Windows, TimeZoneInfo.Local already gives a Windows id such as "W. Europe
                // Standard Time", so it is returned unchanged.
                var fullTimeZoneId = TimeZoneInfo.Local.Id;
                if (string.IsNullOrWhiteSpace(fullTimeZoneId))
                {
                    const string defaultTimezone = "Pacific Standard Time";
                    Log.Warning($"Found null or empty timezone, using default of {defaultTimezone}");
                    return defaultTimezone;
                }
                
                Log.Info($"Found Timezone of {fullTimeZoneId}");
                return fullTimeZoneId;
            }
            catch (Exception ex)
            {
                const string defaultTimezone = "Pacific Standard Time";
                Log.Warning($"Exception during retrieving timezone of type {ex.GetType()}, message {ex.Message}, using default of {defaultTimezone}");
                return defaultTimezone;
            }
        }
    }
}
