namespace WorkSpacesClient.Common.UseCases.MenuUseCase
{
    public class MenuInteractor
    {
    }
}
