namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    /// <summary>
    /// What the error page shows and offers.
    /// </summary>
    public class ErrorContextDto
    {
        public string Message { get; set; }

        /// <summary>
        /// Offer to try again (the sign-in starts over from the pre-session page).
        /// </summary>
        public bool CanRetry { get; set; }

        /// <summary>
        /// Offer to enter another registration code.
        /// </summary>
        public bool CanChangeRegistration { get; set; }
    }
}
