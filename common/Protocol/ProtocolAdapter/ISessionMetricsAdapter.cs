namespace WorkSpacesClient.Common.Protocol.ProtocolAdapter
{
    /// <summary>
    /// Session statistics; each returns false (latency 0) when the protocol cannot tell yet.
    /// </summary>
    public interface ISessionMetricsAdapter
    {
        bool IsSsigCompleted(out long latency);

        bool IsStreaming(out long latency);

        long RoundTripTimeLatency();
    }
}
