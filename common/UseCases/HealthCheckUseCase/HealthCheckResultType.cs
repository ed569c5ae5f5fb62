namespace WorkSpacesClient.Common.UseCases.HealthCheckUseCase
{
    /// <summary>
    /// The outcome of one health check. The partial and firewall outcomes belong to the TCP, UDP
    /// and round-trip-time checks only.
    /// </summary>
    public enum HealthCheckResultType
    {
        InProgress,
        Succeeded,
        Failed,
        Unavailable,
        OnlyPartialSuccess,
        WSPFirewallBlocked,
        PCoIPFirewallBlocked
    }
}
