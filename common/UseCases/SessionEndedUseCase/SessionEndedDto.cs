namespace WorkSpacesClient.Common.UseCases.SessionEndedUseCase
{
    /// <summary>
    /// What the session-ended page shows and offers.
    /// </summary>
    public class SessionEndedDto
    {
        public string Title { get; set; }

        public bool ShouldShowSpinner { get; set; }

        public string LocalizedMessage { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Shown where the page names the registration.
        /// </summary>
        public string CustomDescription { get; set; }

        public bool ShouldShowLinks { get; set; }

        public bool ShouldHideReconnectButton { get; set; }
    }
}
