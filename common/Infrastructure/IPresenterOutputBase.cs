namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Marker of every presenter output port, the calls a presenter makes on its view model.
    /// </summary>
    public interface IPresenterOutputBase
    {
    }
}
