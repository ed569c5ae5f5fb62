/*
 * Dialog view model for choosing which devices are redirected to the remote session.
 * PopulateDeviceList keeps the raw list as a baseline and builds child rows, split into usable
 * devices the user can toggle and unusable ones shown apart. Each child calls back UseExclusive
 * and DeviceListDirty when its location is set. Save is enabled only while some displayed device's
 * location differs from its raw entry. Saving sends a new list built from the displayed devices
 * and closes the dialog, and the presenter controls whether the install-driver option is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
  public class DevicePopupViewModel : DialogViewModelBase<IDesktopDeviceRedirectionPresenterInput>, IDesktopDeviceRedirectionPresenterOutput
  {
    public ObservableCollection<DeviceViewModel> DisplayedDevices { get; }
    public ObservableCollection<DeviceViewModel> NotUseableDevices { get; }
    public RelayCommand SaveCommand { get; }
    public RelayCommand CancelCommand { get; }
	public RelayCommand InstallDriverCommand { get; }

    /// <summary>
    /// This is the baseline for detecting edits. It stays null until the first PopulateDeviceList,
    /// which keeps Save disabled.
    /// </summary>
    private List<DeviceRedirectionDTO> _rawDeviceList { get; set; }

    private bool _showInstallDriver;

    public DevicePopupViewModel()
    {
      DisplayedDevices = new ObservableCollection<DeviceViewModel>();
      NotUseableDevices = new ObservableCollection<DeviceViewModel>();
      SaveCommand = new RelayCommand(Save, SaveCommandCanExecute);
      CancelCommand = new RelayCommand(Cancel);
      InstallDriverCommand = new RelayCommand(InstallDriver);
      ShowInstallDriver = false;
    }

    public bool ShowInstallDriver
    {
      get => _showInstallDriver;
      set => Set(() => ShowInstallDriver, ref _showInstallDriver, value);
    }

    public override string DialogTitle => LocalizedStrings.DEVICE_REDIRECT_DIALOG_TITLE;

    public Task BeginUseCase()
    {
      throw new NotImplementedException();
    }

    public void PopulateDeviceList(List<DeviceRedirectionDTO> deviceList)
    {
      // Both collections are cleared, so calling this again replaces the rows instead of appending
      // to them.
      DisplayedDevices.Clear();
      NotUseableDevices.Clear();
      _rawDeviceList = deviceList;
      foreach (var device in deviceList)
      {
        // Type is set before Location in the initializer, so the child's Location setter already
        // sees the real type when it decides whether to call UseExclusive.
        var deviceVM = new DeviceViewModel(this)
        {
          Name = device.DeviceFriendlyName,
          DeviceId = device.DeviceUniqueID,
          IconPath = GetIconPath(device.DeviceType),
          Type = device.DeviceType,
          Location = device.DeviceRedirectToRemote ? DeviceLocation.Remote : DeviceLocation.Local
        };
        // Unusable devices are kept out of both the Save check and the list that Save sends.
        if (device.Useable)
        {
          DisplayedDevices.Add(deviceVM);
        }
        else
        {
          NotUseableDevices.Add(deviceVM);
        }
      }

      // Rechecks whether Save can run against the new baseline; with unchanged rows it is
      // disabled.
      DeviceListDirty();
    }

    public void DeviceListDirty()
    {
      SaveCommand.RaiseCanExecuteChanged();
    }

    private bool SaveCommandCanExecute()
    {
      if (_rawDeviceList == null)
      {
        return false;
      }
      
      // Each displayed row is matched to its raw entry by both name and id. A row with no match is
      // ignored.
      foreach(var vm in DisplayedDevices)
      {
        var rawDevice = _rawDeviceList
          .FirstOrDefault(p => p.DeviceFriendlyName == vm.Name
                               && p.DeviceUniqueID == vm.DeviceId);
        if (rawDevice != null)
        {
          // The raw flag maps to 1 for remote and 0 otherwise and is compared with the location's
          // integer value. For example, raw remote (1) against a row now set to Local enables Save
          // on the first mismatch.
          if ((rawDevice.DeviceRedirectToRemote ? 1 : 0) != (int)vm.Location)
          {
            return true;
          }
        }
      }

      return false;
    }

    public void SetWorkSpaceCustomDescription(string customDescription)
    {
    }

    public void ShowDeviceDriverInstallUi(bool shouldShow)
    {
      ShowInstallDriver = shouldShow;
    }

    public void ShowErrorWithRetry(string localizedMessage)
    {
      throw new NotImplementedException();
    }

    public void ShowErrorWithoutRetry(string localizedMessage)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Unknown device types get a null icon path. The leading slash roots each path at the
    /// application, since a binding resolves a relative path against the view's own folder.
    /// </summary>
    private string GetIconPath(RedirectedDeviceType deviceType)
    {
      switch (deviceType)
      {
        case RedirectedDeviceType.Audio:
          return "/Assets/icon/device_audio.png";
        case RedirectedDeviceType.Video:
          return "/Assets/icon/device_video.png";
        case RedirectedDeviceType.Storage:
          return "/Assets/icon/device_storage.png";
        case RedirectedDeviceType.Scanner:
          return "/Assets/icon/device_scanner.png";
        case RedirectedDeviceType.Smartcard:
          return "/Assets/icon/device_smartcard.png";
        default:
          return null;
      }
    }

    public void UseExclusive(RedirectedDeviceType type, string deviceId)
    {
      // Every other displayed device of this type is set to Local, and the named device is left as
      // it is. Each of those setter calls reruns DeviceListDirty, and afterwards at most one
      // displayed device of the type is Remote.
      foreach (var d in DisplayedDevices.Where(
        d => d.Type == type
          && d.DeviceId != deviceId))
      {
        d.Location = DeviceLocation.Local;
      }
    }

    private void Save()
    {
      // The DTOs are built from row state only, so raw fields other than name, id, type and
      // redirect flag are not carried over.
      var updatedDeviceInfos = new List<DeviceRedirectionDTO>();
      foreach (var device in DisplayedDevices)
      {
        var updatedDevice = new DeviceRedirectionDTO
        {
          DeviceFriendlyName = device.Name,
          DeviceUniqueID = device.DeviceId,
          DeviceType = device.Type,
          DeviceRedirectToRemote = device.Location == DeviceLocation.Remote
        };
        updatedDeviceInfos.Add(updatedDevice);
      }

      // The presenter receives the update before the dialog closes.
      Presenter.UpdateDeviceRedirectionState(updatedDeviceInfos);
      CloseDialog();
    }

    private void Cancel()
    {
      CloseDialog();
    }

    private void InstallDriver()
    {
	    // The dialog stays open; the presenter decides what installing a driver involves.
	    Presenter.InstallDriver();
	  }
  }
}
