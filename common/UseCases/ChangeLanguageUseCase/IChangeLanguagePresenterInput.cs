using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase
{
    public interface IChangeLanguagePresenterInput : IPresenterInputBase
    {
        /// <summary>
        /// Switches the user interface to the locale, saves it and closes the dialog.
        /// </summary>
        void SetNewLocale(string locale);
    }
}
