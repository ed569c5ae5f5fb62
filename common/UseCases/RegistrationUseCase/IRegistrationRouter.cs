using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.RegistrationUseCase
{
    public interface IRegistrationRouter
    {
        /// <summary>
        /// Goes on to sign-in; newSession is true when the registration differs from the one
        /// the previous session belonged to.
        /// </summary>
        void NavigateToBeginPresessionUseCase(bool newSession, StartUpConfigDto startUpConfigDto);
    }
}
