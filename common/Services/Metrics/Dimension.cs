/*
 * Keys of the name=value pairs that Metric.Emit appends to a metric's log line.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum Dimension
    {
        ErrorCode,
        ErrorMessage,
        Url
    }
}
