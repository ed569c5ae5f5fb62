namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// Injected into the prepare-workspace router, which calls nothing on it.
    /// </summary>
    public interface IInstanceSettingsInteractor
    {
    }
}
