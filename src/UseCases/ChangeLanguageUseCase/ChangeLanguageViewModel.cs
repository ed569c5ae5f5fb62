/*
 * Dialog view model for choosing a locale from a list of languages. Populate fills the list and
 * records the starting locale, and IsChanged compares the current Locale against that start. Save
 * hands the chosen locale to the presenter, while Cancel only closes the dialog.
 */
using System.Collections.Generic;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.Windows.Infrastructure.Dialog;
using WorkSpacesClient.Windows.UI;

namespace WorkSpacesClient.Windows.UseCases.ChangeLanguageUseCase
{
  public class ChangeLanguageViewModel : DialogViewModelBase<IChangeLanguagePresenterInput>, IChangeLanguagePresenterOutput
  {
    public RelayCommand CancelCommand { get; }
    public RelayCommand SaveCommand { get; }
    private IList<Language> _languages = new List<Language>();
    private string _locale;
    /// <summary>
    /// Holds the locale given to Populate; it is the baseline for IsChanged and is never updated by
    /// edits.
    /// </summary>
    private string _initial_locale;

    public ChangeLanguageViewModel()
    {
        CancelCommand = new RelayCommand(CloseWindow); 
        SaveCommand = new RelayCommand(Save);
    }

    public string Locale
    {
      get => _locale;
      set
      {
        Set(() => Locale, ref _locale, value);
        // IsChanged is computed, so bindings hear of it only through this extra notification each
        // time Locale is set.
        RaisePropertyChanged(() => IsChanged); 
      }
    }

    public IList<Language> Languages
    {
      get => _languages;
      set => Set(() => Languages, ref _languages, value);
    }

    public bool IsChanged => _locale != _initial_locale;

    private void Save()
    {
      // The dialog is not closed here; only CloseWindow calls CloseDialog.
      Presenter.SetNewLocale(Locale);
    }

    public void Populate(string currentLocale, IEnumerable<Language> languages)
    {
        Locale = currentLocale;
        _initial_locale = currentLocale;
        // The sequence is copied into a new list, so later changes to the caller's collection do
        // not show in the dialog.
        Languages = new List<Language>(languages);
    }

    public void CloseWindow()
    {
      CloseDialog();
    }

    public override string DialogTitle => LocalizedStrings.CHANGE_LANGUAGE_DIALOG_TITLE;
  }
}
