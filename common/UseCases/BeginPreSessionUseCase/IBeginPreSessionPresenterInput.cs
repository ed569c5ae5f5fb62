/*
 * The begin-pre-session presenter's input: the base transition input, with no members added.
 */
using WorkSpacesClient.Common.UseCases.BaseTransitionPageUseCase;

namespace WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase
{
    public interface IBeginPreSessionPresenterInput : IBaseTransitionPresenterInput
    {
    }
}
