namespace WorkSpacesClient.Windows.Ipc.Processing.Model
{
    /// <summary>
    /// ipc/model/AlertImpl.cs imports this namespace without naming a type of it.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
