using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Services.Metrics
{
    /// <summary>
    /// Records client metrics. There is no metrics service to send them to, so each one is
    /// written to the log together with the region it was emitted in.
    /// </summary>
    public static class Metric
    {
        public static Region Region { get; set; }

        public static void Emit(Operation operation, MetricName metricName)
        {
            Emit(operation, metricName, 1);
        }

        public static void Emit(Operation operation, MetricResult result)
        {
            Record($"{operation} {result}");
        }

        public static void Emit(Operation operation, MetricName metricName, int value, params KeyValuePair<Dimension, string>[] dimensions)
        {
            var dimensionText = string.Concat(dimensions.Select(d => $" {d.Key}={d.Value}"));
            Record($"{operation} {metricName}={value}{dimensionText}");
        }

        private static void Record(string metric)
        {
            Log.Info($"Metric [{Region?.Name}] {metric}");
        }
    }
}
