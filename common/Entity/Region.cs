using System.Collections.Generic;

namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A service region, named by its region code (for example "us-east-1").
    /// </summary>
    public class Region
    {
        private static readonly HashSet<string> AirGappedRegions = new HashSet<string> { "us-iso-east-1", "us-isob-east-1" };

        public Region(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Air-gapped regions cannot use the embedded Chromium sign-in page.
        /// </summary>
        public static bool IsAirGapped(string regionName)
        {
            return regionName != null && AirGappedRegions.Contains(regionName);
        }
    }
}
