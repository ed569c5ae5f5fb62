/*
 * Watches WMI for USB hub instances being created or deleted and raises DeviceListChanged on the
 * main thread once events settle. Each WMI event restarts a 500 ms timer that stops itself when it
 * fires, so a burst of events yields one notification. The constructor builds both watchers
 * without starting them; Start and Stop control them, and Dispose detaches the handlers and
 * releases everything. Failures while building, starting or stopping are logged as warnings rather
 * than thrown, and they leave changes unreported.
 */
using System;
using System.Management;
using System.Threading.Tasks;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;

namespace WorkSpacesClient.Windows.UseCases.DesktopDeviceRedirectionUseCase
{
  public class UsbDevicesWatcher : IUsbDevicesWatcher
  {
    public event Func<Task> DeviceListChanged;
    
    /// <summary>
    /// The timer is created disabled, so nothing fires until a WMI event starts it.
    /// </summary>
    private readonly System.Timers.Timer _deviceChangedTimer = new System.Timers.Timer(500) { Enabled = false };
    private readonly IWindowManager _windowManager;
    private ManagementEventWatcher _insertWatcher;
    private ManagementEventWatcher _removeWatcher;

    public UsbDevicesWatcher(IWindowManager windowManager)
    {
      _windowManager = windowManager;
      _deviceChangedTimer.Elapsed += UsbDeviceListChanged;

      try
      {
        var insertQuery = new WqlEventQuery(
          "SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
        _insertWatcher = new ManagementEventWatcher(insertQuery);
        _insertWatcher.EventArrived += DeviceChangedEvent;

        var removeQuery = new WqlEventQuery(
          "SELECT * FROM __InstanceDeletionEvent "
          + "WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'");
        _removeWatcher = new ManagementEventWatcher(removeQuery);
        _removeWatcher.EventArrived += DeviceChangedEvent;
      }
      catch (Exception ex)
      {
        // If building fails partway, one or both watchers stay null, and the null checks in Start,
        // Stop and Dispose allow for that.
        Log.Warning(
          $"Unable to construct USB Device Watcher, meaning devices will not update in device redirection dialog: {ex.Message}");
      }
    }
    
    public void Start()
    {
      try
      {
        _insertWatcher?.Start();
        _removeWatcher?.Start();
      }
      catch (Exception ex)
      {
        Log.Warning(
          $"Unable to start USB Device Watcher, meaning devices will not update in device redirection dialog: {ex.Message}");
      }
    }

    public void Stop()
    {
      try
      {
        _insertWatcher?.Stop();
        _removeWatcher?.Stop();
      }
      catch (Exception ex)
      {
        Log.Warning($"Unable to stop USB Device Watcher: {ex.Message}");
      }
    }
    
    // This is required due to the behaviour of WMI on USB insert
    // See: https://www.codeproject.com/Articles/1269663/Monitoring-USB-Devices-and-Automatically-Loading-t 
    private void DeviceChangedEvent(object sender, EventArrivedEventArgs e)
    {
      // Stop then Start resets the countdown. For example, events at 0, 300 and 600 ms give one
      // Elapsed at about 1100 ms.
      _deviceChangedTimer.Stop();
      _deviceChangedTimer.Start();
    }

    private void UsbDeviceListChanged(object sender, System.Timers.ElapsedEventArgs e)
    {
      // The timer auto-resets by default, so stopping here keeps it from firing every 500 ms.
      _deviceChangedTimer.Stop();
      // Elapsed runs on a thread-pool thread, so handlers are marshalled to the main thread. The
      // Task they return is not awaited.
      _windowManager.ExecuteOnMainThread(() => { DeviceListChanged?.Invoke(); });
    }
    
    public void Dispose()
    {
      _deviceChangedTimer.Elapsed -= UsbDeviceListChanged;
      _deviceChangedTimer?.Dispose();
      
      // Each watcher is set to null after disposal, so a second Dispose skips it and a later Start
      // or Stop does nothing.
      if (_insertWatcher != null)
      {
        _insertWatcher.EventArrived -= DeviceChangedEvent;
        _insertWatcher?.Dispose();
        _insertWatcher = null;
      }

      if (_removeWatcher != null)
      {
        _removeWatcher.EventArrived -= DeviceChangedEvent;
        _removeWatcher.Dispose();
        _removeWatcher = null;
      }
    }
  }
}
