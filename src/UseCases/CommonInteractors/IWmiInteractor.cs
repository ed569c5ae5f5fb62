/*
 * Reads one property of a WMI class by name. The constants name the computer system product class
 * and its vendor and model properties, with the model held in Name.
 */
namespace WorkSpacesClient.Windows.UseCases.CommonInteractors
{
    public interface IWmiInteractor
    {
        string GetPropertyFromWmiClass(string wmiClass, string property);
    }
    
    public static class WmiConstants
    {
        public const string ComputerSystemProduct = "Win32_ComputerSystemProduct";
        public const string VendorProperty = "Vendor";
        public const string ModelNumberProperty = "Name";
    }
}
