/*
 * Operations a metric is logged under; Metric.Emit writes this name first on its line.
 */
namespace WorkSpacesClient.Common.Services.Metrics
{
    public enum Operation
    {
        Count,
        Navigate,
        Login,
        Registration,
        ClientCertificateSelection,
        StreamingSuccess,
        USERPORTAL_LAUNCH,
        InSession
    }
}
