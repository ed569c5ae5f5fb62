/*
 * An implementation of IInstanceSettingsInteractor with no members of its own.
 */
namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    public class InstanceSettingsInteractor : IInstanceSettingsInteractor
    {
    }
}
