namespace WorkSpacesClient.Common.Entities
{
    /// <summary>
    /// Fixed addresses the self-service dialogs link to.
    /// </summary>
    public static class CommonAppConfig
    {
        /// <summary>
        /// The pricing page; the running-mode dialog names the same address itself.
        /// </summary>
        public static string AmazonPricingUrl => "https://cloud-desktop.example/pricing/";
    }
}
