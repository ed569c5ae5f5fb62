/*
 * Orientation of one session display, stored in Topology.Rotation.
 */
namespace WorkSpacesClient.Common.Protocol
{
    public enum ScreenRotation
    {
        Landscape,
        Portrait
    }
}
