/*
 * Reads the machine's vendor name and model number as two properties of the WMI class named by
 * WmiConstants.ComputerSystemProduct. Each call runs a fresh query through the injected WMI
 * interactor and returns its string, which is empty on failure.
 */
namespace WorkSpacesClient.Windows.UseCases.CommonInteractors
{
  public class WindowsDeviceInformationInteractor : WorkSpacesClient.Common.UseCases.CommonInteractors.IDeviceInformationInteractor
  {
    private readonly IWmiInteractor _wmiInteractor;

    public WindowsDeviceInformationInteractor(IWmiInteractor wmiInteractor)
    {
      _wmiInteractor = wmiInteractor;
    }

    public string GetVendorName()
    {
      return _wmiInteractor.GetPropertyFromWmiClass(WmiConstants.ComputerSystemProduct, WmiConstants.VendorProperty);
    }

    public string GetModelNumber()
    {
      return _wmiInteractor.GetPropertyFromWmiClass(WmiConstants.ComputerSystemProduct, WmiConstants.ModelNumberProperty);
    }
  }
}
