namespace WorkSpacesClient.Common.InSession.Plugins
{
    /// <summary>
    /// A protocol's own audio/video input channel, offered by adapters that carry one.
    /// </summary>
    public interface IAVPlugin
    {
    }
}
