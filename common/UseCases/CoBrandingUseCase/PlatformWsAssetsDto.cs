namespace WorkSpacesClient.Common.UseCases.CoBrandingUseCase
{
    /// <summary>
    /// The organisation's branding for the sign-in and status pages.
    /// </summary>
    public class PlatformWsAssetsDto
    {
        public bool IsCoBranded { get; set; }

        public string WorkSpaceBrandedUrlFullPath { get; set; }

        public string BannerDescription { get; set; }

        /// <summary>
        /// The organisation's message for the health-check dialog, as HTML; empty for none.
        /// </summary>
        public string HealthCheckMessage { get; set; }

        public string SupportLinkUrl { get; set; }

        public string ItSupportUrl { get; set; }

        public string ItSupportEmailAddress { get; set; }

        public string ItSupportPhoneNumber { get; set; }
    }
}
