namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public interface IPerformanceCounter
    {
        int PrivateByte { get; }

        int ProcessorTime { get; }
    }
}
