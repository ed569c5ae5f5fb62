/*
 * Outcomes logged by Metric.Emit; FAIL is another name for Failure's value.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum MetricResult
    {
        Success,
        Error,
        Failure,
        FAIL = Failure
    }
}
