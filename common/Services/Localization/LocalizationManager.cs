using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace WorkSpacesClient.Common.Services.Localization
{
    /// <summary>
    /// Holds the strings of the current language, read from the language files embedded in this
    /// assembly. A key missing from a language falls back to English, then to the key itself.
    /// Raises PropertyChanged for every string when the language changes.
    /// </summary>
    public class LocalizationManager : INotifyPropertyChanged
    {
        private readonly Dictionary<string, string> _defaultStrings = Load(Language.DefaultLocale);
        private Dictionary<string, string> _strings;

        public LocalizationManager()
        {
            _strings = _defaultStrings;
            CurrentLocale = Language.DefaultLocale;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string CurrentLocale { get; private set; }

        public string GetString(string key)
        {
            if (key != null && (_strings.TryGetValue(key, out var text) || _defaultStrings.TryGetValue(key, out text)))
            {
                return text;
            }

            return key;
        }

        /// <summary>
        /// Switches to the given locale; an unknown locale switches to English.
        /// </summary>
        public void SetLocale(string locale)
        {
            var language = Language.All.FirstOrDefault(l => l.Locale == locale) ?? Language.All[0];
            if (language.Locale == CurrentLocale)
            {
                return;
            }

            _strings = Load(language.Locale);
            CurrentLocale = language.Locale;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        private static Dictionary<string, string> Load(string locale)
        {
            using (var stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream("Languages." + locale))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }
    }
}
