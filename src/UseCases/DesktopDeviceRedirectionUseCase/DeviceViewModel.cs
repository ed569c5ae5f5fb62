/*
 * Bindable row for one redirectable device, tied to the dialog view model that created it. Every
 * set of Location asks the parent to recheck Save, and setting a video device to Remote makes the
 * parent switch other video devices to Local.
 */
using GalaSoft.MvvmLight;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
  public class DeviceViewModel : ViewModelBase
  {
    private string _name;
    private string _iconPath;
    private RedirectedDeviceType _deviceTypeId;
    private DeviceLocation _location;
    private DevicePopupViewModel _parentViewModel;

    public DeviceViewModel(DevicePopupViewModel parentViewModel)
    {
      _parentViewModel = parentViewModel;
    }

    public string DeviceId { get; set; }

    public string Name
    {
      get => _name;
      set => Set(() => Name, ref _name, value);
    }

    public string IconPath
    {
      get => _iconPath;
      set => Set(() => IconPath, ref _iconPath, value);
    }

    public RedirectedDeviceType Type
    {
      get => _deviceTypeId;
      set => Set(() => Type, ref _deviceTypeId, value);
    }

    public DeviceLocation Location
    {
      get => _location;
      set
      {
        Set(() => Location, ref _location, value);
        // Only video devices are exclusive. The check runs on every set, even when the value
        // equals the current location.
        if(value == DeviceLocation.Remote 
           && Type == RedirectedDeviceType.Video)
        {
          _parentViewModel.UseExclusive(Type, this.DeviceId);
        }
        _parentViewModel.DeviceListDirty();
      }
    }
  }
}
