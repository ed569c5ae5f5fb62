namespace WorkSpacesClient.Common.UseCases.ErrorUseCase
{
    /// <summary>
    /// What the error page shows and offers.
    /// </summary>
    public class ErrorContextDto
    {
        public string Message { get; set; }
    }
}
