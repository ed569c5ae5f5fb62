/*
 * Runs a WQL query that selects one property from a WMI class and returns its value as a string.
 * Any failure is logged at debug level and never thrown.
 */
using System;
using System.Management;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.UseCases.CommonInteractors
{
  public class WmiInteractor : IWmiInteractor
  {
    public string GetPropertyFromWmiClass(string wmiClass, string property)
    {
      // This is the result when the query fails or matches no instance.
      string result = string.Empty;
      try
      {
        using (var searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT " + property + " FROM " + wmiClass)))
        using (var results = searcher.Get())
        {
          // When several instances match, the value from the last one is kept.
          foreach (ManagementObject obj in results)
          {
            using (obj)
            {
              // A null property value throws here; the catch then keeps the value from any earlier
              // instance, or the empty string.
              result = obj[property].ToString();
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Debug("Exception occurred while trying to get property " + property + " from " + wmiClass + ": " +
                    ex.Message);
      }

      return result;
    }
  }
}
