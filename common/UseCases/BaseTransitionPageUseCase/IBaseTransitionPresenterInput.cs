using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase
{
    /// <summary>
    /// Input port of the transition pages (a title and a spinner).
    /// </summary>
    public interface IBaseTransitionPresenterInput : IPresenterInputBase
    {
    }
}
