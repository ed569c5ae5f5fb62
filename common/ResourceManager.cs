using System.ComponentModel;
using WorkSpacesClient.Common.Services.Localization;

namespace WorkSpacesClient.Common
{
    /// <summary>
    /// Gives XAML the localized strings by key: <c>{Binding [KEY], Source={StaticResource ResManager}}</c>.
    /// </summary>
    public class ResourceManager : INotifyPropertyChanged
    {
        public ResourceManager()
        {
            LocalizedStrings.LocalizationManager.PropertyChanged +=
                (sender, args) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key] => LocalizedStrings.Get(key);
    }
}
