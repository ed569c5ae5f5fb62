/*
 * Declares two read-only readings: a long PrivateByte and an int ProcessorTime.
 */
namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public interface IPerformanceCounter
    {
        long PrivateByte { get; }

        int ProcessorTime { get; }
    }
}
