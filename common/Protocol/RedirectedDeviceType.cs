namespace WorkSpacesClient.Common.Protocol
{
    /// <summary>
    /// Kinds of local device that can be redirected into the session; PRODUCT is a device that
    /// is never offered, Other one of no listed kind.
    /// </summary>
    public enum RedirectedDeviceType
    {
        PRODUCT,
        Audio,
        Video,
        Storage,
        Scanner,
        Smartcard,
        Other
    }
}
