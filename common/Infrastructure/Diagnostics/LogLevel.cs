/*
 * Log severities, lowest first; Log compares them by this order.
 */
namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warning,
        Error
    }
}
