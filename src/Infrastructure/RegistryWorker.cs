using Microsoft.Win32;

namespace WorkSpacesClient.Windows.Infrastructure
{
    internal static class RegistryWorker
    {
        /// <summary>
        /// True when the key exists in the hive and holds a value of that name.
        /// </summary>
        public static bool RegistryValueExists(RegistryRealm realm, string subKeyPath, string valueName)
        {
            var hive = realm == RegistryRealm.HKLM ? Registry.LocalMachine : Registry.CurrentUser;
            using (var key = hive.OpenSubKey(subKeyPath))
            {
                return key?.GetValue(valueName) != null;
            }
        }
    }
}
