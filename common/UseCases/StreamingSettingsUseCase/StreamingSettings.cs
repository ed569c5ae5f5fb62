/*
 * Streaming options; DeepClone's member-wise copy is complete while the only property is a bool.
 */
namespace WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase
{
    public class StreamingSettings
    {
        public bool IsHighDpiMode { get; set; }

        public StreamingSettings DeepClone()
        {
            return (StreamingSettings)MemberwiseClone();
        }
    }
}
