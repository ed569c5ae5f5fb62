namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// The streaming protocols a desktop can use.
    /// </summary>
    public enum Protocols
    {
        Pcoip,
        WSP
    }
}
