/*
 * Wraps one native plugin DLL, named after the channel, and its exported entry points. SetupPlugin
 * loads the library, binds each export to a delegate, and registers the plugin with Highlander
 * through a managed CoreInitCallback. When Highlander later calls that callback, the plugin's init
 * export produces the thunk handle, and every later call (start, stop, deinit, configure,
 * enumerate) passes that handle. The _initialized and _started flags keep Start, Stop and
 * DeInitialize from repeating native calls. Dispose releases the pinned callback handle and frees
 * the library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using WorkSpacesClient.Common.InSession.Plugins;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.InSession.Highlander
{
    public class PluginDetails : IDisposable, IPluginDetails
    {
        /// <summary>
        /// The module handle from LoadLibrary. Dispose frees it.
        /// </summary>
        private IntPtr _libraryPointer;
        /// <summary>
        /// The pointer returned by the plugin's init export. It is IntPtr.Zero until
        /// CoreInitCallback runs and again after DeInitialize, and Start and Stop do nothing while
        /// it is zero.
        /// </summary>
        protected IntPtr _thunk;

        public Plugin Plugin { get; private set; }

        private const int DeviceNameProperty = 0;
        private bool _initialized; // Not 100% safe but quick checks to avoid init / deinit a plugin multiple times
        private bool _started;
        /// <summary>
        /// Set by the loader when the plugin was registered on the control channel rather than the
        /// regular channel.
        /// </summary>
        public bool LoadedInControlChannel;
        public bool AutoStart { get; private set; }
        public PluginType PluginType { get; private set; }

        public bool Started => this._started;

        /// <summary>
        /// The Swig-typed wrappers hold the same raw function pointers as the delegates and are
        /// what the register calls receive.
        /// </summary>
        public SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void InitSwig { get; private set; }
        public CsCallback_PluginInit Init { get; private set; }
        public SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void CoreInitSwig { get; private set; }
        public CsCallback_PluginInit CoreInit { get; private set; }

        public SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void InboundSwig { get; private set; }
        public CsCallback_PluginInbound Inbound { get; private set; }

        private CsCallback_PluginStart InternalStart { get; set; }
        private CsCallback_PluginStop InternalStop { get; set; }
        public CsCallback_PluginDeInit DeInit { get; private set; }
        public CsCallback_PluginConfigure Configure { get; private set; }
        public CsCallback_PluginEnumerate Enumerate { get; private set; }
        /// <summary>
        /// Keeps the CoreInit delegate reachable so the function pointer given to native code stays
        /// valid until Dispose.
        /// </summary>
        private GCHandle _coreInitGcHandle;

        public PluginDetails(PluginSummary pluginSummary)
        {
            Plugin = new Plugin
            {
                channel_id = pluginSummary.ChannelId,
                channel_name = pluginSummary.ChannelName
            };

            // The channel id doubles as the PluginType value.
            PluginType = (PluginType)pluginSummary.ChannelId;
            this.AutoStart = pluginSummary.AutoStart;
        }

        protected bool TryGetInfoForProperty(int index, int property, out string value)
        {
            // Starts empty, so a failed first call leaves the caller an empty string, not null.
            value = "";
            var sb = new StringBuilder();
            // This first call passes no buffer and only asks for the required size in outReqSize.
            if (!Enumerate(_thunk, property, index, null, out var outReqSize))
                return false;
            // The second call fills a buffer sized to the reported requirement.
            sb.Capacity = outReqSize;
            var success = Enumerate(_thunk, property, index, sb, out outReqSize);
            if (success)
                value = sb.ToString();
            return success;
        }

        public Task<IEnumerable<PluginDevice>> GetDevices()
        {
            // Only audio-in and video-in plugins support this device-name enumeration; any other
            // type throws.
            if (PluginType != PluginType.AudioIn && PluginType != PluginType.VideoIn)
                throw new ArgumentException($"Plugin {PluginType} does not support device enumeration");

            var devices = new List<string>();
            bool success;
            var loops = 0;

            do
            {
                // Indices are tried from 0 upward until Enumerate fails. Empty names are skipped,
                // but they do not stop the loop.
                success = TryGetInfoForProperty(loops++, DeviceNameProperty, out var deviceName);
                if (!string.IsNullOrEmpty(deviceName))
                {
                    devices.Add(deviceName);
                    Log.Debug($"Enumerate success: {success}; Device Name: {deviceName}; Index: {loops - 1}");
                }
            } while (success);

            // Duplicate names collapse to one, and each name serves as both values of its
            // PluginDevice.
            return Task.FromResult<IEnumerable<PluginDevice>>(devices.Distinct().Select(p => new PluginDevice(p, p)).ToList());
        }

        public string Name => Plugin.channel_name;

        public int ChannelId => Plugin.channel_id;

        public bool UseDevice(string deviceName)
        {
            // Property 0 here selects the active device by name, the same number used for
            // enumerating device names.
            var success = Configure(_thunk, DeviceNameProperty, deviceName);
            Log.Debug($"Configure Success: {success}; Device Name: {deviceName}");
            return success;
        }

        /// <summary>
        /// These values match the first two members of UsbPlugin's configure property enum.
        /// </summary>
        private const int EnableDevice = 0;
        private const int DisableDevice = 1;

        public bool EnableUsbDevice(string deviceName)
        {
            var success = Configure(_thunk,  EnableDevice, deviceName);
            Log.Debug($"RedirectDevice - Enable Success: {success}; Device Name: {deviceName}");
            return success;
        }

        public bool DisableUsbDevice(string deviceName)
        {
            var success = Configure(_thunk, DisableDevice, deviceName);
            Log.Debug($"RedirectDevice - Disable Success: {success}; Device Name: {deviceName}");
            return success;
        }

        public bool SetupPlugin(bool isControlRegister = false)
        {
            try
            {
                // The DLL name is built as "<channel_name>_client.dll", and each export below is
                // looked up as "<channel_name>_<entry>".
                _libraryPointer = ExternalApis.LoadLibrary(this.Plugin.channel_name + "_client.dll");

                if (_libraryPointer == IntPtr.Zero)
                {
                    var errorCode = ExternalApis.GetLastError();
                    Log.Warning(
                        $"Failed to load Plugin {Plugin.channel_name}, id {Plugin.channel_id}, errorcode {errorCode} ( https://docs.microsoft.com/en-us/windows/desktop/Debug/system-error-codes )");
                    return false;
                }

                // Main initialization entry point
                CoreInit = CoreInitCallback;
                _coreInitGcHandle = GCHandle.Alloc(CoreInit); // This needs to stay alive so consumers don't get null pointers
                
                // Highlander receives a pointer to the managed CoreInitCallback, not the DLL's
                // init export, so the managed side can capture the thunk and start the plugin
                // itself.
                var coreInitCSFptr = Marshal.GetFunctionPointerForDelegate(CoreInit);
                CoreInitSwig = new SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void(coreInitCSFptr, true);

                // Other init functions
                var initPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_init");
                // A missing export gives IntPtr.Zero, which GetDelegateForFunctionPointer rejects
                // by throwing, and the catch below then returns false.
                Init = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginInit>(initPtr);
                InitSwig = new SWIGTYPE_p_f_p_q_const__PluginClientCallbacks_unsigned_char__p_void(initPtr, true);

                var inboundPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_inbound");
                Inbound = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginInbound>(inboundPtr);
                InboundSwig = new SWIGTYPE_p_f_p_void_p_q_const__unsigned_char_unsigned_int__void(inboundPtr, true);

                var startPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_start");
                InternalStart = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginStart>(startPtr);

                var stopPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_stop");
                InternalStop = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginStop>(stopPtr);

                var deInitPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_deinit");
                DeInit = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginDeInit>(deInitPtr);

                var configurePtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_configure");
                Configure = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginConfigure>(configurePtr);

                var enumerationPtr = ExternalApis.GetProcAddress(_libraryPointer, this.Plugin.channel_name + "_enumerate");
                Enumerate = Marshal.GetDelegateForFunctionPointer<CsCallback_PluginEnumerate>(enumerationPtr);

                // The control channel is used for early loading, such as the SmartCard partial
                // load.
                if (isControlRegister == true)
                {
                    HighlanderWrapper.control_plugin_register(Plugin, CoreInitSwig, InboundSwig);
                }
                else
                {
                    HighlanderWrapper.plugin_register(Plugin, CoreInitSwig, InboundSwig);
                }

                Log.Debug($"SetupPlugin {Plugin.channel_name}, id {Plugin.channel_id} Successful]");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during setup is logged and reported as false rather than rethrown.
                Log.Debug($"Failed to load Plugin {Plugin.channel_name}, id {Plugin.channel_id}. Exception[{ex.Message}]");
                return false;
            }
        }

        public void Stop()
        {
            // _started is cleared even when the thunk is zero and no native stop runs.
            _started = false;
            Log.Debug($"Stopping Plugin {PluginType.ToString()}");
            if (_thunk == IntPtr.Zero) {
                Log.Debug($"Stopping Plugin {PluginType.ToString()}, Thunk Null"); 
                return;
            }
            InternalStop(_thunk);
            Log.Debug($"Stopped Plugin {PluginType.ToString()}");
        }

        public void Start()
        {
            // Repeat calls are ignored once the plugin has started.
            if (_started) return;
            Log.Debug($"Starting Plugin {PluginType.ToString()}");
            if (_thunk == IntPtr.Zero) {
                Log.Debug($"Starting Plugin {PluginType.ToString()}, Thunk Null");
                return;
            }
            bool startResult = InternalStart(_thunk);
            Log.Debug($"Started Plugin {PluginType.ToString()}");
            // _started mirrors the native start export's return value, so a failed start can be
            // retried.
            _started = startResult;
        }

        public void Cleanup()
        {
            Log.Info($"Stop plugin with type: {PluginType.ToString()} and channel_id: {Plugin.channel_id}");
            // Cleanup runs Stop, then DeInitialize, then deregister, so the native plugin is
            // stopped and released before its channel goes away.
            Stop();

            Log.Info($"DeInitialize plugin with type: {PluginType.ToString()} and channel_id: {Plugin.channel_id}");
            DeInitialize();

            // Deregister must be called before RPC is destroyed, and after highlander is finished with the plugin.
            // We need RPC to be running from highlander to deregister the plugin, which is done with the call below.
            Log.Info($"Deregister plugin with type: {PluginType.ToString()} and channel_id: {Plugin.channel_id}");
            HighlanderWrapper.plugin_deregister(Plugin.channel_id);
            Log.Info($"Completed Cleanup of plugin with type: {PluginType.ToString()} and channel_id: {Plugin.channel_id}");
        }

        public bool Initialize()
        {
            // Returns false without touching anything if the plugin is already initialized.
            // Otherwise it only sets up and registers the plugin; _initialized becomes true later,
            // inside CoreInitCallback.
            if (_initialized)
                return false;

            return SetupPlugin();
        }

        public void DeInitialize()
        {
            //Already not initialized so return
            if (!_initialized)
            {
                Log.Debug($"Already not Initialized: Plugin - {PluginType}");
                return;
            }
            //no need to call DeInit again, seems like we didn't clean it the first time
            if (_thunk == IntPtr.Zero) {
                Log.Debug($"Already not Initialized Due to Thunk: Plugin - {PluginType}");
                return;
            }

            // The flag is cleared before the native deinit call, so a re-entrant DeInitialize
            // returns early.
            _initialized = false; //prevent any infinite loop

            Log.Debug($"DeInitializing Begin for Plugin - {PluginType}");
            DeInit(_thunk);
            Log.Debug($"DeInitializing Successful for Plugin - {PluginType}");

            // Zeroing the thunk makes later Start, Stop and DeInitialize calls skip their native
            // work.
            _thunk = IntPtr.Zero;
        }

        public IntPtr CoreInitCallback(IntPtr callbacks, byte channel_id)
        {
            Log.Debug("In Plugin Init for plugin " + PluginType.ToString());
            // Highlander calls this callback after registration. The thunk returned by the DLL's
            // init export is stored and also handed back to Highlander.
            _thunk = Init(callbacks, channel_id);

            _initialized = true;

            // Plugins built with AutoStart false are registered and initialized but wait for an
            // explicit Start.
            if (AutoStart)
            {
                bool startResult = InternalStart(_thunk);
                _started = startResult;
                Log.Debug($"Plugin {Plugin.channel_name} start result: {startResult}");
            }


            return _thunk;
        }

        public void Dispose()
        {
            // Releases the Plugin object, then the pinned callback handle, then the loaded
            // library.
            Plugin?.Dispose();
            if (_coreInitGcHandle.IsAllocated)
                _coreInitGcHandle.Free();

            ExternalApis.FreeLibrary(_libraryPointer);
        }
    }
}
