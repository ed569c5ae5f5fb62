/*
 * Describes one offered user-interface language by locale code and display name, and lists every
 * offered language in All.
 */
using System.Collections.Generic;

namespace WorkSpacesClient.Common.Services.Localization
{
    /// <summary>
    /// A user-interface language the client offers.
    /// </summary>
    public class Language
    {
        public const string DefaultLocale = "en-US";

        /// <summary>
        /// SetLocale falls back to All[0] for an unknown locale, so English must stay first; each
        /// locale needs an embedded "Languages." resource.
        /// </summary>
        public static readonly IReadOnlyList<Language> All = new[]
        {
            new Language(DefaultLocale, "English"),
            new Language("fr-FR", "Français")
        };

        public Language(string locale, string displayName)
        {
            Locale = locale;
            DisplayName = displayName;
        }

        public string Locale { get; }

        public string DisplayName { get; }
    }
}
