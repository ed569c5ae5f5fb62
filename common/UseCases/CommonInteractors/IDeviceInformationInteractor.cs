namespace WorkSpacesClient.Common.UseCases.CommonInteractors
{
    /// <summary>
    /// The maker and model of the device, as the operating system reports them.
    /// </summary>
    public interface IDeviceInformationInteractor
    {
        string GetVendorName();

        string GetModelNumber();
    }
}
