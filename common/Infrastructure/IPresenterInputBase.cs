namespace WorkSpacesClient.Common.Infrastructure
{
    /// <summary>
    /// Marker of every presenter input port, the calls a view model makes on its presenter.
    /// </summary>
    public interface IPresenterInputBase
    {
    }
}
