using System.Collections.Generic;

namespace WorkSpacesClient.Common.Entity
{
    public static class Regions
    {
        public static readonly Region DefaultRegion = new Region("us-east-1");

        /// <summary>
        /// Update addresses of the regions that are served by their own update host, by region name.
        /// </summary>
        public static readonly IDictionary<string, string> DCA_UPDATE_URLS = new Dictionary<string, string>
        {
            { "us-iso-east-1", "https://updates.us-iso-east-1.example/" },
            { "us-isob-east-1", "https://updates.us-isob-east-1.example/" }
        };
    }
}
